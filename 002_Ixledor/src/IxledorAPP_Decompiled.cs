using log4net;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

internal sealed class ScanState
{
    private int position;
    private bool completed;

    public int GetPosition()
    {
        return this.position;
    }

    public void SetPosition(int position)
    {
        this.position = position;
    }

    public bool IsCompleted()
    {
        return this.completed;
    }

    public void SetCompleted(bool completed)
    {
        this.completed = completed;
    }
}

internal sealed class CacheClock
{
    private static DateTime lastCheck;
    private static readonly ILog Logger = LogManager.GetLogger(typeof(CacheClock));

    public static bool IsExpired()
    {
        return (DateTime.Now - lastCheck).Days > 0;
    }

    public static void LoadTimestamp()
    {
        string path = Ixledor.Library.Directories.Cache(BuildInfo.CacheFolder) + StringLookup.cla(1249661763);
        if (File.Exists(path))
        {
            try
            {
                lastCheck = DateTime.Parse(File.ReadAllText(path));
                return;
            }
            catch (Exception)
            {
            }
        }
        lastCheck = DateTime.MinValue;
    }

    public static void SaveTimestamp()
    {
        try
        {
            string path = Ixledor.Library.Directories.Cache(BuildInfo.CacheFolder) + StringLookup.cla(1249661763);
            DateTime now = DateTime.Now;
            if (!Directory.Exists(Ixledor.Library.Directories.Cache(BuildInfo.CacheFolder)))
            {
                Directory.CreateDirectory(Ixledor.Library.Directories.Cache(BuildInfo.CacheFolder));
            }
            Ixledor.Library.FileFunctions.WriteAllText(path, now.ToString());
            Ixledor.Library.FileFunctions.SetAccessAll(path, false);
            lastCheck = now;
        }
        catch (Exception ex)
        {
            Logger.Error(StringLookup.cla(1249661786), ex);
        }
    }
}

internal class RegistryStore
{
    protected bool isClassesRoot;
    public RegistryKey Key;
    public string SubKeyName;

    protected RegistryStore()
    {
        if (LicenseManager.HasDependencyType())
        {
            throw new PlatformNotSupportedException(StringLookup.cla(1249676961));
        }
    }

    public void DeleteKeys()
    {
        if (this.Key == null)
            this.Key = this.OpenOrCreateKey();
        if (this.Key.SubKeyCount > 0)
            this.Key.DeleteSubKey(StringLookup.cla(1249676951));
        if (this.Key.SubKeyCount > 0)
            this.Key.DeleteSubKey(StringLookup.cla(1249676901));
        if (this.isClassesRoot)
        {
            Registry.ClassesRoot.OpenSubKey(StringLookup.cla(1249676926), true).DeleteSubKey(this.SubKeyName);
            return;
        }
        Registry.CurrentUser.OpenSubKey(StringLookup.cla(1249676874), true).DeleteSubKey(this.SubKeyName);
    }

    public static DateTime Now()
    {
        return DateTime.Now;
    }

    protected RegistryKey OpenOrCreateKey()
    {
        try
        {
            Registry.ClassesRoot.CreateSubKey(this.SubKeyName);
            Registry.ClassesRoot.DeleteSubKey(this.SubKeyName, false);
            this.isClassesRoot = true;
            return Registry.ClassesRoot.OpenSubKey(StringLookup.cla(1249676926), true).CreateSubKey(this.SubKeyName);
        }
        catch
        {
            try
            {
                this.isClassesRoot = false;
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(StringLookup.cla(1249676874), true);
                if (registryKey == null)
                {
                    registryKey = Registry.CurrentUser.CreateSubKey(StringLookup.cla(1249676891));
                }
                return registryKey.CreateSubKey(this.SubKeyName);
            }
            catch (Exception ex)
            {
                throw new SecurityException(string.Format(StringLookup.cla(1249676837), StringLookup.cla(1249676874), ex.Message));
            }
        }
    }

    protected DateTime ReadDate(string name, DateTime defaultValue)
    {
        try
        {
            object value = this.Key.GetValue(name);
            return value == null ? defaultValue : DesStringCipher.DecryptDate((byte[])value);
        }
        catch
        {
            return defaultValue;
        }
    }

    protected string ReadString(string name, string defaultValue)
    {
        try
        {
            object value = this.Key.GetValue(name);
            return value == null ? defaultValue : DesStringCipher.Decrypt((byte[])value);
        }
        catch
        {
            return defaultValue;
        }
    }
}

internal sealed partial class ProductCatalog : ProductBase
{
    private static readonly ILog Logger = LogManager.GetLogger(typeof(ProductCatalog));
    private static ProductCatalog instance = null;
    private static object syncRoot = new object();

    private ProductCatalog()
        : base(AppInfoProvider.dhi().dhg(), string.Concat(Ixledor.Library.Directories.Cache(BuildInfo.CacheFolder), StringLookup.cla(1249652382)))
    {
        Recipients.Add(StringLookup.cla(1249652276));
        Template = StringLookup.cla(1249652276);
        Rules.Add(new bo(StringLookup.cla(1249652230), 6, StringLookup.cla(1249652230)));
        Rules.Add(new bo(StringLookup.cla(1249652351), 2, StringLookup.cla(1249652351)));
        Rules.Add(new bo(StringLookup.cla(1249652236), 4, StringLookup.cla(1249652308)));
        Rules.Add(new bo(StringLookup.cla(1249652293), 5, StringLookup.cla(1249652308)));
        Rules.Add(new bo(string.Empty, 1, StringLookup.cla(1249652308)));
        Products.Add(new PrioritizedFilter(2, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bru)));
        Products.Add(new PrioritizedFilter(3, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.brv)));
        Products.Add(new PrioritizedFilter(4, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.brw)));
        Products.Add(new PrioritizedFilter(5, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.brx)));
        Products.Add(new PrioritizedFilter(7, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bry)));
        Products.Add(new PrioritizedFilter(8, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.brz)));
        Products.Add(new PrioritizedFilter(9, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsa)));
        Products.Add(new PrioritizedFilter(10, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsb)));
        Products.Add(new PrioritizedFilter(11, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsc)));
        Products.Add(new PrioritizedFilter(12, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsd)));
        Products.Add(new PrioritizedFilter(13, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bse)));
        Products.Add(new PrioritizedFilter(14, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsf)));
        Products.Add(new PrioritizedFilter(15, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsg)));
        Products.Add(new PrioritizedFilter(16, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsh)));
        Products.Add(new PrioritizedFilter(17, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsi)));
        Products.Add(new PrioritizedFilter(18, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsj)));
        Products.Add(new PrioritizedFilter(19, new PrioritizedFilter.FilterCallback(DelegateCache.Instance.bsk)));
    }

    public static ProductCatalog LoadFromResource()
    {
        // Written in plain C# (the body was virtualized): the one catalog, made on first use.
        lock (syncRoot)
        {
            if (instance == null)
            {
                instance = new ProductCatalog();
            }
            return instance;
        }
    }

    private sealed partial class DelegateCache
    {
        public static readonly DelegateCache Instance = new DelegateCache();
    }
}

[System.ComponentModel.ToolboxItem(true)]
[System.Drawing.ToolboxBitmap(typeof(LicenseManager2), "SerialsManager.bmp")]
internal sealed class LicenseManager2 : System.ComponentModel.Component
{
    private ItemEventHandler changed;
    private string productName;
    private string ownerName;
    private bool searching;
    private long[] serialNumbers;
    public static bool validationPassed;
    private LicenseManager keyManager;
    private string serialPrefix;
    private string serialSuffix;

    public LicenseManager2(bool usesRegistry)
    {
        this.keyManager = new LicenseManager(usesRegistry);
    }

    public LicenseManager2(string serialSuffix, string serialPrefix)
        : this(serialSuffix, serialPrefix, true)
    {
    }

    public LicenseManager2(string serialSuffix, string serialPrefix, bool usesRegistry)
        : this(usesRegistry)
    {
        this.serialPrefix = serialPrefix;
        this.serialSuffix = serialSuffix;
    }

    static LicenseManager2()
    {
    }

    internal void AddChanged(ItemEventHandler handler)
    {
        ItemEventHandler eventHandler = this.changed;
        ItemEventHandler comparand;
        do
        {
            comparand = eventHandler;
            ItemEventHandler value = (ItemEventHandler)Delegate.Combine(comparand, handler);
            eventHandler = Interlocked.CompareExchange<ItemEventHandler>(ref this.changed, value, comparand);
        }
        while (eventHandler != comparand);
    }

    internal void RemoveChanged(ItemEventHandler handler)
    {
        ItemEventHandler eventHandler = this.changed;
        ItemEventHandler comparand;
        do
        {
            comparand = eventHandler;
            ItemEventHandler value = (ItemEventHandler)Delegate.Remove(comparand, handler);
            eventHandler = Interlocked.CompareExchange<ItemEventHandler>(ref this.changed, value, comparand);
        }
        while (eventHandler != comparand);
    }

    public string GetProductName()
    {
        return this.productName;
    }

    public void SetProductName(string productName)
    {
        this.productName = productName;
    }

    public string GetOwnerName()
    {
        return this.ownerName;
    }

    public void SetOwnerName(string ownerName)
    {
        this.ownerName = ownerName;
    }

    public string GetSerialPrefix()
    {
        return this.serialPrefix;
    }

    public void SetSerialPrefix(string serialPrefix)
    {
        this.serialPrefix = serialPrefix;
    }

    public string GetSerialSuffix()
    {
        return this.serialSuffix;
    }

    public void SetSerialSuffix(string serialSuffix)
    {
        this.serialSuffix = serialSuffix;
    }

    public long[] GetSerialNumbers()
    {
        return this.serialNumbers;
    }

    public void SetSerialNumbers(long[] serialNumbers)
    {
        this.serialNumbers = serialNumbers;
    }

    public DateTime GetStartDate()
    {
        return DateConstants.Epoch;
    }

    public DateTime GetEndDate()
    {
        return DateConstants.Epoch.AddDays(32767.0);
    }

    public static string GetKeysVersion()
    {
        return StringLookup.cla(1249675971);
    }

    public bool IsSearching()
    {
        return this.searching;
    }

    public bool IsPlatformSupported()
    {
        return LicenseManager.HasDependencyType();
    }

    public void LoadOwnerInfo()
    {
        this.keyManager.ReadKeyNames(out this.productName, out this.ownerName);
    }

    public string CreateRandomSerial()
    {
        byte[] buffer = new byte[4];
        using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
        {
            generator.GetBytes(buffer);
        }
        return this.CreateSerial((BitConverter.ToInt32(buffer, 0) & int.MaxValue) % 2147483646);
    }

    public string CreateSerial(long seed)
    {
        return this.CreateSerialWithPrefix(seed, null);
    }

    public string CreateSerialWithPrefix(long seed, string customerInfo)
    {
        return this.CreateSerialWithExpiry(seed, DateTime.MaxValue, customerInfo);
    }

    public string CreateSerialWithExpiry(long seed, DateTime validUntil, string customerInfo)
    {
        if (validUntil != DateTime.MaxValue)
        {
            if (validUntil > this.GetEndDate())
                throw new CacheException(StringLookup.cla(1249675983) + this.GetEndDate().ToShortDateString());
            if (validUntil < this.GetStartDate())
                throw new CacheException(StringLookup.cla(1249675961) + this.GetStartDate().ToShortDateString());
        }

        if (this.productName == null || this.productName.Trim().Length == 0)
            throw new CacheException(StringLookup.cla(1249675883));

        BigNumber licenseNumber = new BigNumber(StringLookup.cla(1249675813));
        BigNumber seedNumber = new BigNumber(seed.ToString(), 10);
        licenseNumber = licenseNumber.xn(seedNumber);
        if (customerInfo != null && customerInfo.Length != 0)
        {
            byte[] customerBytes = ToAsciiBytes(customerInfo);
            licenseNumber = licenseNumber.xn(new BigNumber(customerBytes));
        }

        if (validUntil != DateTime.MaxValue)
        {
            int days = (validUntil - DateConstants.Epoch).Days;
            licenseNumber = licenseNumber.xn(new BigNumber(days.ToString()));
        }

        byte[] hash = this.keyManager.ComputeSha1(licenseNumber.deo());
        string serial = this.keyManager.Decrypt(this.productName, hash);
        if (serial.Length == 23)
            serial += StringLookup.cla(1249652736);
        else if (serial.Length == 21)
            serial += StringLookup.cla(1249675781);

        serial = serial + StringLookup.cla(1249652736) + Base32Codec.EncodeToString(seedNumber.deo());
        if (validUntil != DateTime.MaxValue || customerInfo != null && customerInfo.Length != 0)
        {
            serial += StringLookup.cla(1249652736);
            if (validUntil != DateTime.MaxValue && (customerInfo == null || customerInfo.Length == 0))
            {
                serial += StringLookup.cla(1249675795);
                serial += Base32Codec.EncodeNumber((validUntil - DateConstants.Epoch).Days).Substring(0, 3);
            }
            else if (validUntil == DateTime.MaxValue && customerInfo != null && customerInfo.Length != 0)
            {
                serial += StringLookup.cla(1249675803);
                serial += Base32Codec.EncodeToString(ToAsciiBytes(customerInfo));
            }
            else
            {
                serial += StringLookup.cla(1249675747);
                serial += Base32Codec.EncodeNumber((validUntil - DateConstants.Epoch).Days).Substring(0, 3);
                serial += Base32Codec.EncodeToString(ToAsciiBytes(customerInfo));
            }
        }

        this.OnSerialCreated(serial, seed, customerInfo);
        return serial;
    }

    public string[] CreateSerialRange(long start, long end, string customerInfo)
    {
        List<string> stringList = new List<string>();
        this.searching = true;
        for (long seed = start; seed <= end; ++seed)
        {
            stringList.Add(this.CreateSerialWithPrefix(seed, customerInfo));
            if (!this.searching)
                break;
        }

        this.searching = false;
        return stringList.ToArray();
    }

    public string[] CreateExpiringSerialRange(
      long start,
      long end,
      DateTime validUntil,
      string customerInfo)
    {
        List<string> stringList = new List<string>();
        this.searching = true;
        for (long seed = start; seed <= end; ++seed)
        {
            stringList.Add(this.CreateSerialWithExpiry(seed, validUntil, customerInfo));
            if (!this.searching)
                break;
        }

        this.searching = false;
        return stringList.ToArray();
    }

    public bool ValidateSerial(string serial)
    {
        string report;
        return this.ValidateSerialWithReport(serial, out report);
    }

    public bool ValidateSerialWithReport(string serial, out string report)
    {
        if (!this.IsValid())
            throw new SecurityException(StringLookup.cla(1249675755));
        if (this.ownerName == null || this.ownerName.Length == 0)
            throw new SecurityException(StringLookup.cla(1249675677));

        report = string.Empty;
        bool result;
        try
        {
            serial = Normalize(serial);
            report += StringLookup.cla(1249675609);
            report += string.Format(StringLookup.cla(1249675575), serial);
            int delimiterIndex = GetDelimiterIndex(serial);
            report += string.Format(StringLookup.cla(1249675540), delimiterIndex);
            string head = serial.Substring(0, delimiterIndex);
            string body = this.GetSerialBody(serial);
            report += string.Format(StringLookup.cla(1249675511), body);
            long serialNumber = this.GetSerialNumber(serial);
            report += string.Format(StringLookup.cla(1249675471), serialNumber);
            if (this.IsBlockedSerialNumber(serialNumber))
            {
                report += string.Format(StringLookup.cla(1249675424));
                return false;
            }

            string customerInfo;
            DateTime validUntil;
            this.ReadValidityInfo(serial, out customerInfo, out validUntil, ref report);
            report += StringLookup.cla(1249675446);
            string verificationReport;
            bool valid = this.VerifySerialParts(head, body, validUntil, customerInfo, out verificationReport);
            report += verificationReport;
            if (valid)
                validationPassed = true;
            result = valid;
        }
        catch (Exception ex)
        {
            report += ex.ToString();
            result = false;
        }
        return result;
    }

    public long GetSerialNumber(string serial)
    {
        return new BigNumber(Base32Codec.DecodeToBytes(this.GetSerialBody(serial))).den();
    }

    public string GetSerialOwner(string serial)
    {
        serial = Normalize(serial);
        if (!this.IsWellFormed(serial))
            return null;
        string customerInfo;
        DateTime validUntil;
        this.ReadValidityInfo(serial, out customerInfo, out validUntil);
        if (customerInfo == null)
            return null;
        return FromAsciiBytes(Base32Codec.DecodeToBytes(customerInfo));
    }

    public bool HasExpiry(string serial)
    {
        serial = Normalize(serial);
        if (!this.IsWellFormed(serial))
            return false;
        string customerInfo;
        DateTime validUntil;
        this.ReadValidityInfo(serial, out customerInfo, out validUntil);
        return validUntil != DateTime.MaxValue;
    }

    public DateTime GetExpiry(string serial)
    {
        serial = Normalize(serial);
        if (!this.IsWellFormed(serial))
            return DateTime.MaxValue;
        string customerInfo;
        DateTime validUntil;
        this.ReadValidityInfo(serial, out customerInfo, out validUntil);
        return validUntil;
    }

    public bool IsExpired(string serial)
    {
        if (!this.HasExpiry(serial))
            return false;
        return this.GetExpiry(serial) < DateTime.Now;
    }

    public bool IsWellFormed(string serial)
    {
        serial = Normalize(serial);
        return serial.LastIndexOf(StringLookup.cla(1249652736)) != serial.IndexOf(StringLookup.cla(1249652736));
    }

    public void StopSearch()
    {
        this.searching = false;
    }

    public string GetPlatformKey()
    {
        return this.keyManager.GetProcessorId();
    }

    public bool SetSerialParts(string serialSuffix, string serialPrefix)
    {
        this.serialSuffix = serialSuffix;
        this.serialPrefix = serialPrefix;
        return this.IsValid();
    }

    protected void OnSerialCreated(
      string serial,
      long seed,
      string customerInfo)
    {
        if (this.changed == null)
            return;
        this.changed(this, new FileChangedEventArgs(serial, seed, customerInfo, this.productName));
    }

    private string GetSerialBody(string serial)
    {
        serial = Normalize(serial);
        int length = serial.Length - serial.IndexOf(StringLookup.cla(1249652736)) - 1;
        if (this.IsWellFormed(serial))
        {
            length -= serial.Length - serial.LastIndexOf(StringLookup.cla(1249652736));
        }
        return serial.Substring(serial.IndexOf(StringLookup.cla(1249652736)) + 1, length);
    }

    private void ReadValidityInfo(
      string serial,
      out string customerInfo,
      out DateTime validUntil)
    {
        string report = string.Empty;
        this.ReadValidityInfo(serial, out customerInfo, out validUntil, ref report);
    }

    private void ReadValidityInfo(
      string serial,
      out string customerInfo,
      out DateTime validUntil,
      ref string report)
    {
        report += string.Format(StringLookup.cla(1249675404), serial);
        serial = Normalize(serial);
        report += string.Format(StringLookup.cla(1249675364), serial);
        if (!this.IsWellFormed(serial))
        {
            report += StringLookup.cla(1249675339);
            customerInfo = null;
            validUntil = DateTime.MaxValue;
            return;
        }

        string tail = serial.Substring(serial.LastIndexOf(StringLookup.cla(1249652736)) + 1);
        report += string.Format(StringLookup.cla(1249675307), tail);
        if (tail[0] == 'A')
        {
            report += StringLookup.cla(1249675327);
            validUntil = DateTime.MaxValue;
            customerInfo = tail.Substring(1);
        }
        else if (tail[0] == 'B')
        {
            report += StringLookup.cla(1249675290);
            validUntil = DateConstants.Epoch.AddDays(0.5 + Base32Codec.DecodeToNumber(string.Concat(tail.Substring(1, 3), Base32Codec.Alphabet[0].ToString())));
            customerInfo = null;
        }
        else if (tail[0] == 'C')
        {
            report += StringLookup.cla(1249679349);
            validUntil = DateConstants.Epoch.AddDays(0.5 + Base32Codec.DecodeToNumber(string.Concat(tail.Substring(1, 3), Base32Codec.Alphabet[0].ToString())));
            customerInfo = tail.Substring(4);
        }
        else
        {
            report += StringLookup.cla(1249679312);
            validUntil = DateTime.MaxValue;
            customerInfo = tail;
        }

        report += string.Format(StringLookup.cla(1249679280), customerInfo);
        report += string.Format(StringLookup.cla(1249679237), validUntil.ToString(StringLookup.cla(1249644471), CultureInfo.CreateSpecificCulture(StringLookup.cla(1249653134))));
    }

    private static string Normalize(string serial)
    {
        serial = serial.Replace(StringLookup.cla(1249672210), string.Empty);
        serial = serial.Replace(StringLookup.cla(1249679261), StringLookup.cla(1249652736));
        serial = serial.Replace(StringLookup.cla(1249679208), StringLookup.cla(1249652736));
        return serial;
    }

    private static int GetDelimiterIndex(string serial)
    {
        serial.Replace(StringLookup.cla(1249672210), string.Empty);
        return serial.IndexOf(StringLookup.cla(1249652736));
    }

    private bool VerifySerialParts(
      string head,
      string body,
      DateTime validUntil,
      string customerInfo,
      out string report)
    {
        report = string.Empty;
        bool result;
        try
        {
            BigNumber licenseNumber = new BigNumber(StringLookup.cla(1249675813));
            report += StringLookup.cla(1249679217);
            byte[] bodyBytes = Base32Codec.DecodeToBytes(body);
            report += StringLookup.cla(1249679189);
            BigNumber bodyNumber = new BigNumber(bodyBytes);
            report += StringLookup.cla(1249679151);
            licenseNumber = licenseNumber.xn(bodyNumber);
            report += StringLookup.cla(1249679105);
            report += string.Format(StringLookup.cla(1249679072), licenseNumber);
            if (customerInfo != null)
            {
                report += StringLookup.cla(1249679097);
                byte[] customerBytes = Base32Codec.DecodeToBytes(customerInfo);
                report += StringLookup.cla(1249679057);
                foreach (byte customerByte in customerBytes)
                {
                    report += string.Format(StringLookup.cla(1249679012), customerByte);
                }
                report += StringLookup.cla(1249679027);
                BigNumber customerNumber = new BigNumber(customerBytes);
                report += string.Format(StringLookup.cla(1249679032), customerNumber);
                licenseNumber = licenseNumber.xn(customerNumber);
                report += StringLookup.cla(1249678995);
            }

            report += string.Format(StringLookup.cla(1249678963), licenseNumber);
            if (validUntil != DateTime.MaxValue)
            {
                report += StringLookup.cla(1249678920);
                report += string.Format(StringLookup.cla(1249678887), validUntil);
                report += string.Format(StringLookup.cla(1249678908), DateConstants.Epoch);
                report += string.Format(StringLookup.cla(1249678878), validUntil - DateConstants.Epoch);
                int days = (validUntil - DateConstants.Epoch).Days;
                report += string.Format(StringLookup.cla(1249678846), days);
                licenseNumber = licenseNumber.xn(new BigNumber(days.ToString()));
                report += StringLookup.cla(1249678754);
            }

            report += string.Format(StringLookup.cla(1249678720), licenseNumber);
            byte[] hash = this.keyManager.ComputeSha1(licenseNumber.deo());
            report += StringLookup.cla(1249678745);
            string detail;
            bool hashValid = this.keyManager.VerifyHashSignature(this.ownerName, hash, head, out detail);
            report += string.Format(StringLookup.cla(1249678710), hashValid);
            report += StringLookup.cla(1249678673) + detail;
            if (hashValid)
                return true;

            bool plainValid = this.keyManager.VerifyHashSignature(this.ownerName, licenseNumber.deo(), head, out detail);
            report += string.Format(StringLookup.cla(1249678635), plainValid);
            report += StringLookup.cla(1249678592) + detail;
            result = plainValid;
        }
        catch (Exception ex)
        {
            report = report + StringLookup.cla(1249678618) + ex;
            result = false;
        }
        return result;
    }

    private static byte[] ToAsciiBytes(string text)
    {
        return new ASCIIEncoding().GetBytes(text);
    }

    private static string FromAsciiBytes(byte[] bytes)
    {
        return new ASCIIEncoding().GetString(bytes);
    }

    private bool IsBlockedSerialNumber(long serialNumber)
    {
        if (this.serialNumbers == null)
            return false;
        foreach (long blocked in this.serialNumbers)
        {
            if (serialNumber == blocked)
                return true;
        }
        return false;
    }

    public bool IsValid()
    {
        return true;
    }
}

internal sealed class SerialRecord
{
    public string Value;
    public bool IsValid;
    public bool IsExpired;
    public bool HasExpiry;
}
