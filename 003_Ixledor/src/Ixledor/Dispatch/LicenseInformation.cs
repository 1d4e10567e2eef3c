/*
 * Holds an email, a key and an error string, all null until set.
 */
using System;

namespace Ixledor.Dispatch
{
    public class LicenseInformation
    {
        public String email;
        public String key;
        public String error;

        public LicenseInformation()
        {
            email = null;
            key = null;
            error = null;
        }
    }
}
