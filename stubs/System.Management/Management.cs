// Stand-in for System.Management (WMI) off Windows, where Mono's copy throws
// NotImplementedException. It holds only the members the parts call. The one WMI class it
// serves is Win32_Service, whose services are the keys under
// HKLM\SYSTEM\CurrentControlSet\Services in Mono's registry, as on Windows; ChangeStartMode
// writes the service's Start value there with the Windows numbers.
using System.Collections.Generic;
using Microsoft.Win32;

namespace System.Management
{
    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            int dot = path.IndexOf('.');
            ClassName = dot < 0 ? path : path.Substring(0, dot);
            foreach (string pair in (dot < 0 ? "" : path.Substring(dot + 1)).Split(','))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    Keys[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim().Trim('\'', '"');
                }
            }
        }

        internal string ClassName { get; }

        internal Dictionary<string, string> Keys { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public class ManagementObject
    {
        // WMI's own error values: the object or the method is not there.
        private const uint WBEM_E_NOT_FOUND = 0x80041002;
        private const uint WBEM_E_INVALID_METHOD = 0x8004102E;
        // Win32_Service's return value for a parameter it does not take.
        private const uint InvalidParameter = 21;

        private static readonly string[] StartModes = { "Boot", "System", "Automatic", "Manual", "Disabled" };

        private readonly ManagementPath path;

        public ManagementObject(ManagementPath path)
        {
            this.path = path;
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            if (!string.Equals(path.ClassName, "Win32_Service", StringComparison.OrdinalIgnoreCase) || !path.Keys.TryGetValue("Name", out string name))
            {
                return WBEM_E_NOT_FOUND;
            }
            using (RegistryKey service = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + name, true))
            {
                if (service == null)
                {
                    return WBEM_E_NOT_FOUND;
                }
                if (!string.Equals(methodName, "ChangeStartMode", StringComparison.OrdinalIgnoreCase))
                {
                    return WBEM_E_INVALID_METHOD;
                }
                int mode = args == null || args.Length != 1 ? -1 : Array.FindIndex(StartModes, m => string.Equals(m, args[0] as string, StringComparison.OrdinalIgnoreCase));
                if (mode < 0)
                {
                    return InvalidParameter;
                }
                service.SetValue("Start", mode, RegistryValueKind.DWord);
                return 0u;
            }
        }
    }
}
