using System;
using System.Security;

internal static class PartialTrustChecker
{
    /// <summary>
    /// Computed once when the type initialises, and reused for the lifetime of the AppDomain.
    /// </summary>
    private static readonly bool partiallyTrusted = CheckPartialTrust();
    private static bool CheckPartialTrust()
    {
        try
        {
            if (Environment.Version.Major < 4)
                return false;

            var ownAssembly = typeof(ILInterpreter).Assembly;
            bool hasAptca = false;
            var coreAssembly = typeof(SecurityCriticalAttribute).Assembly;

            // This returns true only when the attribute is present and no matching core attribute
            // reports a value other than 2.
            foreach (var attribute in ownAssembly.GetCustomAttributes(false)) {
	            if (attribute is System.Security.AllowPartiallyTrustedCallersAttribute) {
		            hasAptca = true;
		            continue;
	            }
	            var attributeType = attribute.GetType();
	            if (attributeType.Assembly == coreAssembly && StringTable.DecodeString(2140632478).Equals(attributeType.FullName, StringComparison.Ordinal)) {
		            if ((byte)attributeType.GetProperty(StringTable.DecodeString(2140632493)).GetValue(attribute, null) != 2)
			            return false;
	            }
            }

            return hasAptca;
        }
        catch
        {
            // Any reflection failure is treated as not partially trusted.
            return false;
        }
    }
    public static bool IsPartiallyTrusted() { return partiallyTrusted; }
}
