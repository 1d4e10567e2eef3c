using Microsoft.Win32;

namespace Ixledor.Library
{
    /// <summary>Registry values by hive, key path and value name.</summary>
    public static class Registry
    {
        public static bool KeyExists(RegistryHive hive, string path)
        {
            using (RegistryKey key = Open(hive, path, false))
            {
                return key != null;
            }
        }

        public static void CreateKey(RegistryHive hive, string path, string name)
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = root.CreateSubKey(path + "\\" + name))
            {
            }
        }

        /// <summary>The value as text, or empty when the key or value is missing (callers use it unchecked).</summary>
        public static string ReadString(RegistryHive hive, string path, string name)
        {
            using (RegistryKey key = Open(hive, path, false))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? string.Empty : value.ToString();
            }
        }

        public static bool ValueExists(RegistryHive hive, string path, string name)
        {
            using (RegistryKey key = Open(hive, path, false))
            {
                return key != null && key.GetValue(name) != null;
            }
        }

        public static void WriteString(RegistryHive hive, string path, string name, string value)
        {
            Write(hive, path, name, value, RegistryValueKind.String);
        }

        public static void WriteDword(RegistryHive hive, string path, string name, uint value)
        {
            Write(hive, path, name, unchecked((int)value), RegistryValueKind.DWord);
        }

        public static void DeleteValue(RegistryHive hive, string path, string name)
        {
            using (RegistryKey key = Open(hive, path, true))
            {
                if (key != null)
                {
                    key.DeleteValue(name, false);
                }
            }
        }

        private static void Write(RegistryHive hive, string path, string name, object value, RegistryValueKind kind)
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = root.CreateSubKey(path))
            {
                key.SetValue(name, value, kind);
            }
        }

        private static RegistryKey Open(RegistryHive hive, string path, bool writable)
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            {
                return root.OpenSubKey(path, writable);
            }
        }
    }
}
