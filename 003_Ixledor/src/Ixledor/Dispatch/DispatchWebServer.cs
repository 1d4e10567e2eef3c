/*
 * Serves files from the web folder under the product's plugin directory, through the FileHandler
 * base.
 */
using Ixledor.Library;
using Ixledor.Plugin.Comms;

namespace Ixledor.Dispatch
{
    public class DispatchWebServer : FileHandler
    {
        /// <summary>
        /// The root path ends in a backslash, so relative file names can be appended directly.
        /// </summary>
        public DispatchWebServer()
            : base(Directories.Plugins(BuildInfo.ProductName) + @"\web\") { }

        public override string Name
        {
            get { return Strings._L("DispatchWebServer"); }
        }

        public override string Description
        {
            get { return Strings._L("Easy and cost-free ways to link your servers and clients"); }
        }
    }
}
