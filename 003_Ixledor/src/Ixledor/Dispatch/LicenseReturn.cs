/*
 * Result of a license operation: the defaults are not good, an "unknown" message, action NONE and
 * no extra data.
 */
using System;
using Ixledor.Library;

namespace Ixledor.Dispatch
{
    public class LicenseReturn
    {
        public Boolean good;
        public String message;
        public LicenseAction action;
        public String actionExtra;


        public LicenseReturn()
        {
            this.good = false;
            this.message = Strings._L("unknown");
            this.action = LicenseAction.NONE;
            this.actionExtra = null;
        }
    }
}
