using System;
using System.IO;

namespace Ixledor.Library
{
    public static class SystemFunctions
    {
        private static string uuid;

        /// <summary>
        /// This machine's id as an upper-case UUID: the firmware's product UUID where it can be
        /// read, else the system's machine id, else one derived from the machine name.
        /// </summary>
        public static string FetchSystemUUID(bool useCache)
        {
            if (useCache && uuid != null)
            {
                return uuid;
            }
            string id = null;
            foreach (string file in new[] { "/sys/class/dmi/id/product_uuid", "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                try
                {
                    if (File.Exists(file))
                    {
                        id = File.ReadAllText(file).Trim().Replace("-", string.Empty);
                        if (id.Length == 32)
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }
                id = null;
            }
            if (id == null)
            {
                using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                {
                    id = new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToString("N");
                }
            }
            uuid = new Guid(id).ToString().ToUpperInvariant();
            return uuid;
        }
    }
}
