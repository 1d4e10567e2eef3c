/*
 * Holds an email string and a license string together as one value type.
 */
namespace Ixledor.Licensing {
    public struct licenseData {
        public string email;
        public string license;
    }
}
