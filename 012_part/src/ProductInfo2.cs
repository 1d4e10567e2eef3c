/*
 * Product settings. String fields start from StringTable entries, and constructing the object
 * reads an install state from the LocalMachine registry that can switch two paths and set
 * IsLimited or IsBlocked. The URL and state getters then choose, from those flags, between built
 * URLs and fixed entries. Version numbers come from BuildInfo.
 */
using System;

using Microsoft.Win32;

internal sealed class ProductInfo2 
{
	private static ProductInfo2 instance;
    
	public string ProductCode = StringTable.yv(2140631691);
    public string InstallerFileName = StringTable.yv(2140631719);
    public string ServiceName = StringTable.yv(2140631720);
    public string AppDataFolder = StringTable.yv(2140634457);
    public string ProgramFileName = StringTable.yv(2140634432);
    public string DownloadUrl = StringTable.yv(2140634487);
    public string LogFileName = StringTable.yv(2140634469);
    public string ReleaseChannel = StringTable.yv(2140634487);
    public string ConfigPath = StringTable.yv(2140634391);
    public string HelperExecutable = StringTable.yv(2140634374);
    public string UpdateExecutable = StringTable.yv(2140634376);
    public string ProtocolPath = StringTable.yv(2140634429);
    public string ServicePath = StringTable.yv(2140634404);
    public string ServiceEndpoint = StringTable.yv(2140634583);
    public string ClientPath = StringTable.yv(2140634429);
    public string ClientRootUrl = StringTable.yv(2140634583);
    public bool IsFirstRun;
    public bool IsForced;
    public bool IsLimited;
    public bool IsBlocked;
    
    /// <summary>
    /// Registry failures are swallowed in LoadInstallState, leaving the field defaults in place and
    /// IsLimited and IsBlocked false.
    /// </summary>
    public ProductInfo2()
    {
        LoadInstallState();
    }

    static ProductInfo2()
    {
    }

    public int Major()
    {
        return BuildInfo.VersionMajor;
    }

    public int Minor()
    {
        return BuildInfo.VersionMinor;
    }

    public int Build()
    {
        return BuildInfo.VersionPatch;
    }

    public int Revision()
    {
        return BuildInfo.BuildId;
    }

    public int Patch()
    {
        return BuildInfo.BuildSeries;
    }

    public bool IsInstalled()
    {
        return BuildInfo.IsEnabled;
    }

    public string InstallFolder()
    {
        return BuildInfo.LabelText;
    }

    public string GetClientRoot()
    {
        return ClientRootUrl + StringTable.yv(2140634565) + ProductCode;
    }

    /// <summary>
    /// Creates the shared instance on the first call, so the registry is read once for it.
    /// </summary>
    public static ProductInfo2 GetInstance()
    {
        if (ProductInfo2.instance == null)
        {
            ProductInfo2.instance = new ProductInfo2();
        }
        return ProductInfo2.instance;
    }

    /// <summary>
    /// Follows the OS bitness, so a 32-bit process on a 64-bit system still reads the 64-bit view.
    /// </summary>
    private static RegistryView GetRegistryView()
    {
        return (!Environment.Is64BitOperatingSystem) ? RegistryView.Registry32 : RegistryView.Registry64;
    }

    private void LoadInstallState()
    {
        try
        {
            string a = ReadRegistryState();
            // The first state points both ProtocolPath and ClientPath at one alternate entry and
            // sets IsLimited; the second only sets IsBlocked.
            if (a == StringTable.yv(2140634573))
            {
                this.ProtocolPath = StringTable.yv(2140634611);
                this.ClientPath = StringTable.yv(2140634611);
                this.IsLimited = true;
            }
            else if (a == StringTable.yv(2140634594))
            {
                this.IsBlocked = true;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns one of three StringTable entries. The stored value is trimmed and matched
    /// case-insensitively, so surrounding spaces or a different case still give that entry's exact
    /// form. A missing key, missing value, non-string value or other text yields the third entry.
    /// </summary>
    public static string ReadRegistryState()
    {
        string result;
        using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, GetRegistryView()))
        {
            using (RegistryKey registryKey2 = registryKey.OpenSubKey(StringTable.yv(2140634518), false))
            {
                string text = (registryKey2 == null) ? null : (registryKey2.GetValue(StringTable.yv(2140634504)) as string);
                text = ((text == null) ? string.Empty : text.Trim());
                if (text.Equals(StringTable.yv(2140634573), StringComparison.OrdinalIgnoreCase))
                {
                    result = StringTable.yv(2140634573);
                }
                else if (text.Equals(StringTable.yv(2140634594), StringComparison.OrdinalIgnoreCase))
                {
                    result = StringTable.yv(2140634594);
                }
                else
                {
                    result = StringTable.yv(2140634559);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// CreateSubKey opens or creates the key. Only the two recognized states are stored; any other
    /// message deletes the value, and a missing value raises no error because throwOnMissingValue
    /// is false.
    /// </summary>
    public static void WriteRegistryState(string message)
    {
        using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, GetRegistryView()))
        {
            using (RegistryKey registryKey2 = registryKey.CreateSubKey(StringTable.yv(2140634518)))
            {
                if (message == StringTable.yv(2140634573) || message == StringTable.yv(2140634594))
                {
                    registryKey2.SetValue(StringTable.yv(2140634504), message, RegistryValueKind.String);
                }
                else
                {
                    registryKey2.DeleteValue(StringTable.yv(2140634504), false);
                }
            }
        }
    }

    /// <summary>
    /// When IsBlocked, both this and GetProtocolUrl return the same fixed entry instead of a built
    /// URL.
    /// </summary>
    public string GetClientUrl()
    {
        return (!this.IsBlocked) ? BuildUrl(this.ClientPath) : StringTable.yv(2140634542);
    }

    public string GetProtocolUrl()
    {
        return (!this.IsBlocked) ? BuildUrl(this.ProtocolPath) : StringTable.yv(2140634542);
    }

    public string GetServiceUrl()
    {
        // IsForced overrides IsLimited: the service URL is built unless IsLimited is true and
        // IsForced is false.
        return (!this.IsLimited || this.IsForced) ? BuildUrl(this.ServicePath) : StringTable.yv(2140634178);
    }

    private string BuildUrl(string a)
    {
        return StringTable.yv(2140634140) + a + StringTable.yv(2140631926) + this.ProductCode;
    }

    public string GetInstallState()
    {
        // IsLimited takes precedence: with both flags set, the limited entry is returned; with
        // neither, an empty string.
        return (!this.IsLimited) ? ((!this.IsBlocked) ? string.Empty : StringTable.yv(2140634125)) : StringTable.yv(2140634162);
    }

    public string GetVersionText()
    {
        return string.Format(StringTable.yv(2140634157), this.GetVersion().ToString());
    }

    /// <summary>
    /// Built from VersionMajor, VersionMinor, VersionPatch and BuildId; the BuildSeries value from
    /// Patch() is not part of it.
    /// </summary>
    public Version GetVersion()
    {
        return new Version(this.Major(), this.Minor(), this.Build(), this.Revision());
    }
}
