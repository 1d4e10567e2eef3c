using System.Linq;
using Xunit;

namespace Ixledor.Tests.Core
{
    public class LicenceCheckTests
    {
        private const string Serial = "ABCDEFGHIJKLMNOPQRSTUVW-AAAAAAA";

        public LicenceCheckTests()
        {
            Assert.NotNull(CoreHome.Folder);
            LicenseManager2.validationPassed = false;
        }

        [Fact]
        public void RefusesTheSerialAndKeepsEveryFeatureClosed()
        {
            ProductCatalog catalog = ProductCatalog.LoadFromResource();
            ProbeResult result = catalog.BuildRecord(Serial, "owner");
            Assert.False(result.success);
            Assert.Equal(2u, catalog.GetVersionCode());
            Assert.False(LicenseManager2.validationPassed);
            Assert.Equal(17, catalog.Products.Count);
            Assert.All(catalog.Products, product => Assert.False(product.Filter(catalog), "feature " + product.Order));
            // The auto-update menu asks the same through CacheFileStore.
            Assert.False(new CacheFileStore().BuildRecord(Serial, "owner").success);
        }

        [Fact]
        public void AFeatureOpensOnlyForAnAcceptedSerial()
        {
            ProductCatalog catalog = ProductCatalog.LoadFromResource();
            catalog.BuildRecord(Serial, "owner");
            PrioritizedFilter staticIp = catalog.Products.Single(product => product.Order == 16);
            try
            {
                // The state an accepted serial leaves, set here behind the check.
                LicenseManager2.validationPassed = true;
                Assert.True(staticIp.Filter(catalog));
            }
            finally
            {
                LicenseManager2.validationPassed = false;
            }
            Assert.False(staticIp.Filter(catalog));
        }
    }
}
