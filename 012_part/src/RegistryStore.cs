using Microsoft.Win32;
using System;
using System.Security;

/// <summary>
/// Stores values under a registry key, in ClassesRoot when it is writable and in CurrentUser otherwise.
/// </summary>
internal class RegistryStore
{
    /// <summary>
    /// Whether to use the ClassesRoot hive or CurrentUser hive.
    /// Set by the test in CreateKey that creates and deletes a key in ClassesRoot.
    /// If this test fails, it is presumed there will be write problems with other subkeys as well.
    /// </summary>
    protected bool UseClassesRoot;

    /// <summary> The registry key holding the stored values. </summary>
    public RegistryKey Key;

    /// <summary> The name of our subkey. </summary>
    public string KeyName;

    /// <summary>
    /// Construction fails on platforms where the crypto provider reports no support, so no store is
    /// created and no key is opened there.
    /// </summary>
    protected RegistryStore()
    {
      if (CryptoProvider.IsUnsupported())
        throw new PlatformNotSupportedException(StringTable.Get(2140615433));
    }

    /// <summary>
    /// Deletes the stored entries and the key itself.
    /// </summary>
    public void Reset()
    {
        // The key is opened lazily, so Reset also works on a store that has not been used yet.
        if (this.Key == null) this.Key = CreateKey();
        // Each of these two deletes runs only while subkeys remain, so a store with no subkeys
        // skips them without throwing.
        if (this.Key.SubKeyCount > 0) this.Key.DeleteSubKey(StringTable.Get(2140615643));
        if (this.Key.SubKeyCount > 0) this.Key.DeleteSubKey(StringTable.Get(2140615669));
      // The key is deleted from the same hive CreateKey chose, so Reset must run after CreateKey
      // has set UseClassesRoot.
      if (UseClassesRoot)
            Registry.ClassesRoot.OpenSubKey(StringTable.Get(2140615648), true).DeleteSubKey(this.KeyName);
        else
            Registry.CurrentUser.OpenSubKey(StringTable.Get(2140615572), true).DeleteSubKey(this.KeyName);
    }

    /// <summary>
    /// Returns local time, not UTC.
    /// </summary>
    public static DateTime GetCurrentTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// Opens or creates the key named KeyName and returns it.
    /// </summary>
    protected RegistryKey CreateKey()
    {
        RegistryKey key;

        // First we assume if we can get write access to ClassesRoot that we will
        // be able to create and write to a key within it .. if we error out, we assume
        // current user hive.
        try
        {
            // Creating and then deleting a throwaway key is the write probe; any failure here
            // drops through to the CurrentUser branch.
            Registry.ClassesRoot.CreateSubKey(KeyName);
            Registry.ClassesRoot.DeleteSubKey(KeyName, false);
            UseClassesRoot = true;

            // The returned key is opened writable, so later writes and Reset's subkey deletes can
            // use it.
            return Registry.ClassesRoot.OpenSubKey(StringTable.Get(2140615648), true).CreateSubKey(KeyName);
        }
        catch
        {
            try
            {
                UseClassesRoot = false;

                key = Registry.CurrentUser.OpenSubKey(StringTable.Get(2140615572), true);
                // When the parent key is missing under CurrentUser it is created first, so
                // CreateSubKey below has a parent.
                if (key == null) key = Registry.CurrentUser.CreateSubKey(StringTable.Get(2140615559));

                return key.CreateSubKey(KeyName);
            }
            catch (Exception ex)
            {
                // Both hives failed, so the original error message is folded into a
                // SecurityException for the caller.
                throw new SecurityException(string.Format(StringTable.Get(2140615605), StringTable.Get(2140615572), ex.Message));
            }
        }
    }

    /// <summary>Returns the datetimevalue of the value at our subkey's location corresponding to given name, or the default value on error.</summary>
    protected DateTime ReadValue(string name, DateTime defaultVal)
    {
        // A missing value or one that is not a byte array gives the default, and so does any
        // conversion error.
        try { var res = this.Key.GetValue(name); return res == null ? defaultVal : ByteConversion.ToDateTime((byte[])res); }
        catch { return defaultVal; }
    }

    /// <summary>Returns the stringvalue of the value at our subkey's location corresponding to given name, or the default value on error.</summary>
    protected string ReadValue(string name, string defaultVal)
    {
        // Same fallback rule as the DateTime overload: null, wrong type or a bad conversion all
        // return the default.
        try { var res = this.Key.GetValue(name); return res == null ? defaultVal : ByteConversion.ToText((byte[])res); }
        catch { return defaultVal; }
    }
}
