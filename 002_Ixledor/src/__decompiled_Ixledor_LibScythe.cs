using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using log4net;

internal sealed class IntHolder
{
	public int GetValue()
	{
		return this.value;
	}

	public void SetValue(int AutoPropertyValue)
	{
		this.value = AutoPropertyValue;
	}

	private int value;
}

internal abstract class ProductBase
{
	/// <summary>
	/// Serial numbers are loaded before Downloader is created, so that call runs while Downloader
	/// is still null.
	/// </summary>
	protected ProductBase(bool val, string pch)
	{
		this.enabled = val;
		this.parameter = pch;
		long[] array = this.LoadSerialNumbers();
		this.Downloader = new LicenseManager2(ProductBase.defaultPath, ProductBase.licenseKey, false);
		this.Downloader.SetOwnerName(StringLookup.cla(1249651482));
		this.Downloader.SetSerialNumbers(array);
	}

	public string GetContactKind()
	{
		return "Email";
	}

	public string GetFooter()
	{
		// Written in plain C# (the body was virtualized): the owner the last accepted serial is made
		// out to, else empty.
		return this.detail;
	}

	public string GetCompanyLabel()
	{
		return "Company";
	}

	public int GetMaxLicenses()
	{
		return 9999;
	}

	public bool IsSubscription()
	{
		return false;
	}

	public DateTime GetExpiryDate()
	{
		return DateTime.MaxValue;
	}

	public ProbeResult BuildRecord(string a, string b)
	{
		// Written in plain C# (the body was virtualized) from its callers and the plain twin in
		// part 009 (SigningStatusReport.Validate). a is the serial, b its owner. A missing or
		// refused serial gives 2, an expired one 3, a missing owner 1, a serial made out to another
		// owner 2, a valid one 7. The licence state, LicenseManager2.validationPassed, is that of the
		// last serial checked.
		ProbeResult result = new ProbeResult();
		result.code = 2;
		string serial = (a ?? string.Empty).Trim();
		string owner = (b ?? string.Empty).Trim();
		try
		{
			if (serial.Length == 0 || !this.Downloader.ValidateSerial(serial))
			{
				result.code = 2;
			}
			else if (this.Downloader.IsExpired(serial))
			{
				result.code = 3;
			}
			else if (owner.Length == 0)
			{
				result.code = 1;
			}
			else if (this.Downloader.GetSerialOwner(serial) != null && !string.Equals(this.Downloader.GetSerialOwner(serial), owner, StringComparison.OrdinalIgnoreCase))
			{
				result.code = 2;
			}
			else
			{
				result.code = 7;
				result.success = true;
			}
		}
		catch (Exception ex)
		{
			log.Error("The serial could not be checked", ex);
		}
		LicenseManager2.validationPassed = result.success;
		this.storedCode = result.code;
		this.lastValue = serial;
		this.detail = result.success ? owner : string.Empty;
		this.IsChecked = true;
		return result;
	}

	private long[] LoadSerialNumbers()
	{
		// Written in plain C# (the body was virtualized): the refused serial numbers were data of
		// that body and are unknown, so none are refused by number.
		return new long[0];
	}

	public uint GetVersionCode()
	{
		// Written in plain C# (the body was virtualized): the code of the last serial checked (see
		// BuildRecord), 0 before the first.
		return this.storedCode;
	}

	public string GetProductName()
	{
		// Written in plain C# (the body was virtualized): the name of the first edition rule that
		// the licence matches; unlicensed, only the rule with the empty pattern matches.
		foreach (bo rule in this.Rules)
		{
			if (rule.Pattern.Length == 0 || (LicenseManager2.validationPassed && this.lastValue.Contains(rule.Pattern)))
			{
				return rule.Name;
			}
		}
		return string.Empty;
	}

	public int GetTrialDays()
	{
		return 6;
	}

	private uint storedCode;

	protected internal List<string> Recipients = new List<string>();

	private bool enabled;

	private string parameter;

	private string header = string.Empty;

	private string detail = string.Empty;

	private int pageIndex = 1;

	private List<e> entries = new List<e>();

	private bool isLoaded;

	internal readonly LicenseManager2 Downloader;

	internal bool IsChecked;

	protected internal List<PrioritizedFilter> Products = new List<PrioritizedFilter>();

	protected string Template = string.Empty;

	protected List<bo> Rules = new List<bo>();

	private string lastValue = string.Empty;

	internal static readonly ILog log = LogManager.GetLogger(typeof(ProductBase));

	private static string licenseKey = StringLookup.cla(1249651372);

	private static string defaultPath = StringLookup.cla(1249652398);

	internal sealed class ClientRecord
	{
		public ulong Serial;

		public string Label = string.Empty;

		public string Path = StringLookup.cla(1249652398);

		public List<e> Entries = new List<e>();
	}

	internal sealed class GroupRecord
	{
		public string Caption = string.Empty;

		public List<e> Members = new List<e>();
	}

	internal sealed class AccountRecord
	{
		public List<e> Children = new List<e>();

		public string Title = string.Empty;

		public int Level = 1;

		public string Notes = string.Empty;

		public string Description = string.Empty;

		public bool IsPrimary = false;
	}
}

internal sealed class ActivationInfo
{
	public string Key;

	public string Source;

	public global::System.DateTime Timestamp;

	public int Attempts;
}
