/*
 * Creates and checks license serials, wraps trial and usage-count records, and adds small byte and
 * text helpers. SerialKeyManager hashes a resource prefix, the id, optional app-name bytes and an
 * optional day count since SerialCalendar.BaseDate, then has IndividualsSerialsManager sign that
 * hash with the private key. It appends delimiter-separated base-23 parts to the signature.
 * Validation splits on the same delimiter, rebuilds the byte sequence and asks the manager to
 * check the signature with the public key. TrialPeriod and UsageTracker forward to record objects
 * whose streams Reset or Dispose close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Threading;

[ToolboxBitmap(typeof(SerialKeyManager), "SerialsManager.bmp")]
[ToolboxItem(true)]
internal sealed class SerialKeyManager : Component
{
	/// <summary>
	/// Multicast handler list, changed only through the compare-exchange loops below and raised
	/// once per generated serial.
	/// </summary>
	private GeneratorProgress generatorProgress;
	/// <summary>
	/// Used only to sign serials; generation throws when it is null or blank.
	/// </summary>
	private String privateKey;
	private String publicKey;
	/// <summary>
	/// True while a range loop runs; CancelGeneration clears it, and the loop stops after the
	/// serial it has just added.
	/// </summary>
	private bool abortExport;
	/// <summary>
	/// Ids in this array make validation fail before any signature check; null means nothing is
	/// revoked.
	/// </summary>
	private long[] revokedSerialsArray;
	/// <summary>
	/// Process-wide flag that validation sets to true on success; nothing here sets it back to
	/// false.
	/// </summary>
	public static bool IsVerified;
	/// <summary>
	/// Does the key-pair creation, hashing and signing work for this component.
	/// </summary>
	private IndividualsSerialsManager manager;
	private String _productEdition;
	private String _productName;


	public SerialKeyManager(bool storeInREGISTRY)
	{
		manager = new IndividualsSerialsManager(storeInREGISTRY);
	}

	public SerialKeyManager(String productName, String productEdition) : this(productName, productEdition, true)
	{

	}


	public SerialKeyManager(String productName, String productEdition, bool storeInREGISTRY) : this(storeInREGISTRY)
	{
		this._productEdition = productEdition;
		this._productName = productName;
	}

	public void AddGeneratedHandler(GeneratorProgress value)
	{
		// Lock-free add: rebuild the combined delegate from the value just read and retry if
		// another thread replaced the field in between.
		GeneratorProgress current = this.generatorProgress;
		GeneratorProgress previous;
		do
		{
			previous = current;
			GeneratorProgress combined = (GeneratorProgress)Delegate.Combine(previous, value);
			current = Interlocked.CompareExchange<GeneratorProgress>(ref this.generatorProgress, combined, previous);
		}
		while (current != previous);
	}

	public void RemoveGeneratedHandler(GeneratorProgress value)
	{
		// Same retry loop as AddGeneratedHandler, but removing; removing a handler that is not
		// present leaves the list unchanged.
		GeneratorProgress current = this.generatorProgress;
		GeneratorProgress previous;
		do
		{
			previous = current;
			GeneratorProgress removed = (GeneratorProgress)Delegate.Remove(previous, value);
			current = Interlocked.CompareExchange<GeneratorProgress>(ref this.generatorProgress, removed, previous);
		}
		while (current != previous);
	}

	public String GetPrivateKey()
	{
		return this.privateKey;
	}

	public void SetPrivateKey(String value)
	{
		this.privateKey = value;
	}

	public String GetPublicKey()
	{
		return this.publicKey;
	}

	public void SetPublicKey(String value)
	{
		this.publicKey = value;
	}

	public String GetProductEdition()
	{
		return this._productEdition;
	}

	public void SetProductEdition(String value)
	{
		this._productEdition = value;
	}

	public String GetProductName()
	{
		return this._productName;
	}

	public void SetProductName(String value)
	{
		this._productName = value;
	}

	public long[] GetRevokedSerials()
	{
		return this.revokedSerialsArray;
	}

	public void SetRevokedSerials(long[] value)
	{
		this.revokedSerialsArray = value;
	}

	public DateTime GetStartDate()
	{
		return SerialCalendar.BaseDate;
	}

	public DateTime GetEndDate()
	{
		// Latest expiry GenerateSerial accepts; dates after BaseDate plus 32767 days throw.
		return SerialCalendar.BaseDate.AddDays(32767d);
	}

	public static string GetSerialPrefix()
	{
		return ResourceStrings.GetString(1156959707);
	}

	public bool IsGenerating()
	{
		// Reports the abortExport flag, which is true only while a range loop is running.
		return this.abortExport;
	}

	public bool IsCryptoAvailable()
	{
		return IndividualsSerialsManager.UserHasPrivileges();
	}

	public void GenerateKeyPair()
	{
		// Replaces both keys at once, so earlier serials stop checking out against the new public
		// key.
		this.manager.CreateKeyPair(out this.privateKey, out this.publicKey);
	}

	public String GenerateRandomSerial()
	{
		// Random.Next excludes the upper bound, so ids fall between 0 and 2147483645.
		return this.GenerateSerialForId(new Random().Next(0, 2147483646));
	}

	public String GenerateSerialForId(long id)
	{
		return this.GenerateSerialWithData(id, null);
	}

	public String GenerateSerialWithData(long id, String appName)
	{
		// DateTime.MaxValue means no expiry and leaves out the day count and the 'B'/'C' tag.
		return this.GenerateSerial(id, DateTime.MaxValue, appName);
	}

	public String GenerateSerial(long id, DateTime expirationDate, String appName)
	{
		// The range check applies only to real dates, because MaxValue is the no-expiry marker.
		if (expirationDate != DateTime.MaxValue)
		{
			if (expirationDate > this.GetEndDate())
			{
				throw new LoadException(ResourceStrings.GetString(1156959703) + this.GetEndDate().ToShortDateString());
			}
			if (expirationDate < this.GetStartDate())
			{
				throw new LoadException(ResourceStrings.GetString(1156959713) + this.GetStartDate().ToShortDateString());
			}
		}
		if (this.privateKey == null || this.privateKey.Trim().Length == 0)
		{
			throw new LoadException(ResourceStrings.GetString(1156959795));
		}
		// The signed bytes are, in order: resource prefix, id, ASCII app name, then the decimal
		// day count. IsValidSerial must rebuild this exact order.
		ByteSource source = new ByteSource(ResourceStrings.GetString(1156959869));
		ByteSource idSource = new ByteSource(id.ToString(), 10);
		source = source.Concat(idSource);
		if (appName != null && appName.Length > 0)
		{
			byte[] value = SerialKeyManager.GetBytesFromString(appName);
			source = source.Concat(new ByteSource(value));
		}
		if (expirationDate != DateTime.MaxValue)
		{
			TimeSpan timeSpan = expirationDate - SerialCalendar.BaseDate;
			int days = timeSpan.Days;
			source = source.Concat(new ByteSource(days.ToString()));
		}
		// Hash first, then sign the hash; validation tries the hash and falls back to the unhashed
		// bytes.
		byte[] value2 = this.manager.ComputeHash(source.GetBytes());
		String text = this.manager.ComputeHash(this.privateKey, value2);
		// A signature of length 23 or 21 gets an extra resource string appended before the id part
		// is joined.
		if (text.Length == 23)
		{
			text += ResourceStrings.GetString(1156953875);
		}
		else if (text.Length == 21)
		{
			text += ResourceStrings.GetString(1156959901);
		}
		// The id is stored as base-23 of the same idSource bytes that were signed, so validation
		// can decode it and sign-check it directly.
		text = text + ResourceStrings.GetString(1156953875) + Base23Converter.ToBase23(idSource.GetBytes());
		// Adds a last delimiter segment only when there is an expiry or app name. HasSerialFormat
		// relies on that second delimiter.
		if (expirationDate != DateTime.MaxValue || (appName != null && appName.Length > 0))
		{
			text += ResourceStrings.GetString(1156953875);
			if (expirationDate != DateTime.MaxValue)
			{
				if (appName == null || appName.Length == 0)
				{
					// Tag 'B' means expiry only: the first three base-23 characters of the day
					// count follow.
					text += 'B';
					text += Base23Converter.ToBase23((expirationDate - SerialCalendar.BaseDate).Days).Substring(0, 3);
				}
				else
				{
					// Tag 'C' puts three day-count characters first and then the base-23 app name,
					// which GetExpirationSerial reads from index 4.
					text += 'C';
					text += Base23Converter.ToBase23((expirationDate - SerialCalendar.BaseDate).Days).Substring(0, 3);
					text += Base23Converter.ToBase23(SerialKeyManager.GetBytesFromString(appName));
				}
			}
			else if (expirationDate == DateTime.MaxValue && appName != null && appName.Length > 0)
			{
				// Tag 'A' means app name only, with no expiry.
				text += 'A';
				text += Base23Converter.ToBase23(SerialKeyManager.GetBytesFromString(appName));
			}
		}
		// Handlers are raised synchronously before the serial is returned.
		this.OnSerialGenerated(text, id, appName);
		return text;
	}

	public String[] GenerateSerialRange(long start, long finish, String appName)
	{
		List<String> list = new List<String>();
		this.abortExport = true;
		// The serial for num is added before the cancel check, so a cancelled run still returns
		// the serials made so far. When start is greater than finish, the result is empty.
		for (long num = start; num <= finish; num += 1L)
		{
			list.Add(this.GenerateSerialWithData(num, appName));
			if (!this.abortExport)
			{
				break;
			}
		}
		// Clearing the flag here ends IsGenerating after both a finished run and a cancelled run.
		this.abortExport = false;
		return list.ToArray();
	}

	public String[] GenerateSerialRangeUntil(long start, long finish, DateTime expirationDate, String appName)
	{
		List<String> list = new List<String>();
		// Same loop as GenerateSerialRange, but every serial carries the given expiry, which
		// GenerateSerial range-checks for each id.
		this.abortExport = true;
		for (long num = start; num <= finish; num += 1L)
		{
			list.Add(this.GenerateSerial(num, expirationDate, appName));
			if (!this.abortExport)
			{
				break;
			}
		}
		this.abortExport = false;
		return list.ToArray();
	}

	public bool ValidateSerial(String licenseSerial)
	{
		String text;
		return this.ValidateSerialWithReport(licenseSerial, out text);
	}

	public bool ValidateSerialWithReport(String licenseSerial, out String log)
	{
		// Missing-key conditions throw rather than return false. Any failure after this point is
		// caught and reported in the log.
		if (!this.CanValidate())
		{
			throw new SecurityException(ResourceStrings.GetString(1156959883));
		}
		if (this.publicKey == null || this.publicKey.Length == 0)
		{
			throw new SecurityException(ResourceStrings.GetString(1156960029));
		}
		log = String.Empty;
		try
		{
			licenseSerial = SerialKeyManager.NormalizeSerial(licenseSerial);
			log += ResourceStrings.GetString(1156960089);
			log += String.Format(ResourceStrings.GetString(1156960071), licenseSerial);
			// The text before the first delimiter is the signature; GenerateSerial puts it first.
			int num = SerialKeyManager.GetIndexOfNumberPortion(licenseSerial);
			log += String.Format(ResourceStrings.GetString(1156960102), num);
			String b = licenseSerial.Substring(0, num);
			String s = this.GetCrypPortionOfSerial(licenseSerial);
			log += String.Format(ResourceStrings.GetString(1156960135), s);
			long decId = this.GetSerialId(licenseSerial);
			log += String.Format(ResourceStrings.GetString(1156960175), decId);
			// Revocation is checked before the costly signature check, using the id decoded from
			// the middle segment.
			if (this.IsRevokedID(decId))
			{
				log += String.Format(ResourceStrings.GetString(1156960210), new object[0]);
				return false;
			}
			String appName;
			DateTime expirationDate;
			// Recovers the app name (still base-23 text) and expiry from the tagged last segment
			// so the signed bytes can be rebuilt.
			this.GetExpirationSerial(licenseSerial, out appName, out expirationDate, ref log);
			log += ResourceStrings.GetString(1156960192);
			String text;
			bool flag = this.IsValidSerial(b, s, expirationDate, appName, out text);
			log += text;
			if (flag)
			{
				SerialKeyManager.IsVerified = true;
			}
			return flag;
		}
		catch (Exception ex)
		{
			// Any parse failure, such as a missing delimiter making Substring throw, becomes false
			// with the exception text in the log.
			log += ex.ToString();
			return false;
		}
	}

	public long GetSerialId(String serial)
	{
		// Decodes the middle segment back to the idSource bytes and reads them as an Int64.
		return new ByteSource(Base23Converter.ToBytes(this.GetCrypPortionOfSerial(serial))).GetInt64();
	}

	public String GetSerialPayload(String serial)
	{
		serial = SerialKeyManager.NormalizeSerial(serial);
		if (!this.HasSerialFormat(serial))
		{
			return null;
		}
		String text;
		DateTime dateTime;
		this.GetExpirationSerial(serial, out text, out dateTime);
		if (text == null)
		{
			return null;
		}
		// The app-name segment is base-23 of ASCII bytes, so decoding reverses GenerateSerial.
		return SerialKeyManager.GetStringFromBytes(Base23Converter.ToBytes(text));
	}

	public bool HasExpiry(String serial)
	{
		serial = SerialKeyManager.NormalizeSerial(serial);
		if (!this.HasSerialFormat(serial))
		{
			return false;
		}
		String text;
		DateTime dateTime;
		this.GetExpirationSerial(serial, out text, out dateTime);
		return dateTime != DateTime.MaxValue;
	}

	public DateTime GetExpiryDate(String serial)
	{
		serial = SerialKeyManager.NormalizeSerial(serial);
		if (!this.HasSerialFormat(serial))
		{
			return DateTime.MaxValue;
		}
		String text;
		DateTime result;
		this.GetExpirationSerial(serial, out text, out result);
		return result;
	}

	public bool IsExpired(String serial)
	{
		// Compares against local DateTime.Now; a serial with no expiry is never expired.
		return this.HasExpiry(serial) && this.GetExpiryDate(serial) < DateTime.Now;
	}

	public bool HasSerialFormat(String serial)
	{
		serial = SerialKeyManager.NormalizeSerial(serial);
		// True only with at least two delimiters. With none, both indexes are -1; with one, they
		// are equal.
		return serial.LastIndexOf(ResourceStrings.GetString(1156953875)) != serial.IndexOf(ResourceStrings.GetString(1156953875));
	}

	public void CancelGeneration()
	{
		// Only clears the flag; a range loop sees it after finishing its current serial.
		this.abortExport = false;
	}

	public String GetPublicKeyHash()
	{
		return this.manager.GetRegKeyString();
	}

	public bool SetProductInfo(String productName, String productEdition)
	{
		this._productName = productName;
		this._productEdition = productEdition;
		// Stores the names and returns whatever CanValidate reports.
		return this.CanValidate();
	}

	protected void OnSerialGenerated(String serial, long id, String appName)
	{
		if (this.generatorProgress != null)
		{
			// Handlers also receive the private key in the event arguments.
			this.generatorProgress(this, new GeneratorProgressEventArgs(serial, id, appName, this.privateKey));
		}
	}

	private String GetCrypPortionOfSerial(String nSerial)
	{
		nSerial = SerialKeyManager.NormalizeSerial(nSerial);
		// Counts the characters after the first delimiter. Example: length 10, first delimiter at
		// 3, last at 6. 10-3-1 gives 6, minus 10-6 gives 2. Substring(4, 2) is then the text
		// between the two delimiters.
		int num = nSerial.Length - nSerial.IndexOf(ResourceStrings.GetString(1156953875)) - 1;
		if (this.HasSerialFormat(nSerial))
		{
			num -= nSerial.Length - nSerial.LastIndexOf(ResourceStrings.GetString(1156953875));
		}
		String result = nSerial.Substring(nSerial.IndexOf(ResourceStrings.GetString(1156953875)) + 1, num);
		return result;
	}

	private void GetExpirationSerial(String serial, out String appName, out DateTime expirationDate)
	{
		String @string = String.Empty;
		this.GetExpirationSerial(serial, out appName, out expirationDate, ref @string);
	}

	private void GetExpirationSerial(String serial, out String appName, out DateTime expirationDate, ref String log)
	{
		log += String.Format(ResourceStrings.GetString(1156960238), serial);
		serial = SerialKeyManager.NormalizeSerial(serial);
		log += String.Format(ResourceStrings.GetString(1156958230), serial);
		if (!this.HasSerialFormat(serial))
		{
			log += ResourceStrings.GetString(1156958251);
			appName = null;
			expirationDate = DateTime.MaxValue;
			return;
		}
		// Everything after the last delimiter; its first character is the format tag.
		String text = serial.Substring(serial.LastIndexOf(ResourceStrings.GetString(1156953875)) + 1);
		log += String.Format(ResourceStrings.GetString(1156958283), text);
		if (text[0] == 'A')
		{
			log += ResourceStrings.GetString(1156958335);
			expirationDate = DateTime.MaxValue;
			appName = text.Substring(1);
		}
		else if (text[0] == 'B')
		{
			log += ResourceStrings.GetString(1156958308);
			// Decodes the three stored characters padded with b23CODES[0]. The added half day
			// makes (expiry - BaseDate).Days truncate back to the same whole count that was
			// signed.
			expirationDate = SerialCalendar.BaseDate.AddDays(0.5 + Base23Converter.ToInt64(text.Substring(1, 3) + Base23Converter.b23CODES[0]));
			appName = null;
		}
		else if (text[0] == 'C')
		{
			log += ResourceStrings.GetString(1156958341);
			expirationDate = SerialCalendar.BaseDate.AddDays(0.5 + Base23Converter.ToInt64(text.Substring(1, 3) + Base23Converter.b23CODES[0]));
			appName = text.Substring(4);
		}
		else
		{
			// An untagged segment is treated as a bare app name with no expiry.
			log += ResourceStrings.GetString(1156958370);
			expirationDate = DateTime.MaxValue;
			appName = text;
		}
		log = log + String.Format(ResourceStrings.GetString(1156958402), appName);
		// Formats the date with a fixed culture so the log does not depend on the machine's
		// locale.
		log = log + String.Format(ResourceStrings.GetString(1156958453), expirationDate.ToString(ResourceStrings.GetString(1156951255), CultureInfo.CreateSpecificCulture(ResourceStrings.GetString(1156951247))));
	}

	private static String NormalizeSerial(String serial)
	{
		// Removes one resource string and maps two others onto the delimiter, so differently
		// separated input splits alike. A null serial throws here.
		serial = serial.Replace(ResourceStrings.GetString(1156970551), String.Empty);
		serial = serial.Replace(ResourceStrings.GetString(1156958493), ResourceStrings.GetString(1156953875));
		serial = serial.Replace(ResourceStrings.GetString(1156958474), ResourceStrings.GetString(1156953875));
		return serial;
	}

	private static int GetIndexOfNumberPortion(String nSerial)
	{
		int result = nSerial.IndexOf(ResourceStrings.GetString(1156953875));
		return result;
	}

	private bool IsValidSerial(String numberPart, String crypPart, DateTime expirationDate, String appName, out String log)
	{
		log = String.Empty;
		bool result;
		try
		{
			// Rebuilds the byte order that GenerateSerial signed: prefix, id bytes, app-name
			// bytes, then day count.
			ByteSource source = new ByteSource(ResourceStrings.GetString(1156959869));
			log += ResourceStrings.GetString(1156958465);
			byte[] value = Base23Converter.ToBytes(crypPart);
			log += ResourceStrings.GetString(1156958501);
			ByteSource value2 = new ByteSource(value);
			log += ResourceStrings.GetString(1156958543);
			source = source.Concat(value2);
			log += ResourceStrings.GetString(1156958577);
			log += String.Format(ResourceStrings.GetString(1156958610), source);
			if (appName != null)
			{
				log += ResourceStrings.GetString(1156958649);
				// The app name arrives as base-23 text, so decoding gives the original ASCII
				// bytes.
				byte[] array = Base23Converter.ToBytes(appName);
				log += ResourceStrings.GetString(1156958625);
				foreach (byte item in array)
				{
					log += String.Format(ResourceStrings.GetString(1156958678), item);
				}
				log += ResourceStrings.GetString(1156951188);
				ByteSource appSource = new ByteSource(array);
				log += String.Format(ResourceStrings.GetString(1156958659), appSource);
				source = source.Concat(appSource);
				log += ResourceStrings.GetString(1156958708);
			}
			log += String.Format(ResourceStrings.GetString(1156958740), source);
			if (expirationDate != DateTime.MaxValue)
			{
				log += ResourceStrings.GetString(1156958771);
				log += String.Format(ResourceStrings.GetString(1156958808), expirationDate);
				log += String.Format(ResourceStrings.GetString(1156958791), SerialCalendar.BaseDate);
				log += String.Format(ResourceStrings.GetString(1156958817), expirationDate - SerialCalendar.BaseDate);
				log += String.Format(ResourceStrings.GetString(1156958849), (expirationDate - SerialCalendar.BaseDate).Days);
				// Uses the same decimal day-count string as generation; any day drift makes the
				// check fail.
				source = source.Concat(new ByteSource((expirationDate - SerialCalendar.BaseDate).Days.ToString()));
				log += ResourceStrings.GetString(1156958885);
			}
			log += String.Format(ResourceStrings.GetString(1156958971), source);
			byte[] input = this.manager.ComputeHash(source.GetBytes());
			log += ResourceStrings.GetString(1156958946);
			String text;
			bool flag = this.manager.CheckValue(this.publicKey, input, numberPart, out text);
			log += String.Format(ResourceStrings.GetString(1156958985), flag);
			log += ResourceStrings.GetString(1156959018) + text;
			if (flag)
			{
				return true;
			}
			// Fallback that checks the signature against the raw concatenated bytes instead of
			// their hash.
			bool flag2 = this.manager.CheckValue(this.publicKey, source.GetBytes(), numberPart, out text);
			log += String.Format(ResourceStrings.GetString(1156959068), flag2);
			log += ResourceStrings.GetString(1156959099) + text;
			result = flag2;
		}
		catch (Exception ex)
		{
			log = log + ResourceStrings.GetString(1156959085) + ex;
			result = false;
		}
		return result;
	}

	private static byte[] GetBytesFromString(String str)
	{
		// ASCII maps characters outside 0 to 127 to a substitute byte, so such app names cannot be
		// recovered exactly.
		ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
		return aSCIIEncoding.GetBytes(str);
	}

	private static String GetStringFromBytes(byte[] bytes)
	{
		ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
		return aSCIIEncoding.GetString(bytes);
	}

	private bool IsRevokedID(long id)
	{
		// Linear scan; duplicates in the array do no harm.
		if (this.revokedSerialsArray == null)
		{
			return false;
		}
		long[] array = this.revokedSerialsArray;
		foreach (long num in array)
		{
			if (id == num)
			{
				return true;
			}
		}
		return false;
	}

	public bool CanValidate()
	{
		return true;
	}
}
internal sealed class TrialPeriod : IDisposable
{
	private readonly TrialRecord _trialRecord;
	/// <summary>
	/// Only sets up the record in memory; Start must run before the record holds stored state.
	/// </summary>
	public TrialPeriod(int daysAllowed, Guid accountID)
	{
		this._trialRecord = new TrialRecord();
		this._trialRecord.DaysAllowed = daysAllowed;
		this._trialRecord.AccountID = TrialRecord.ToAccountID(accountID);
	}

	public void Start()
	{
		// The order matters: open the store, read the stored state, then evaluate it.
		this._trialRecord.Open();
		this._trialRecord.Load();
		this._trialRecord.Check();
	}

	public void Refresh()
	{
		this._trialRecord.Check();
	}

	public void Reset()
	{
		// Sets the trial back to a fresh start at the current ClockHelper date with the full
		// DaysAllowed, and saves it. The stream is closed and set to null, so a later Dispose does
		// nothing.
		this._trialRecord.IsActive = false;
		this._trialRecord.IsEnabled = false;
		this._trialRecord.IsBlocked = false;
		this._trialRecord.IsSuspended = false;

		this._trialRecord.StartTime = ClockHelper.GetDate();
		this._trialRecord.ExpiryDate = this._trialRecord.StartTime.AddDays((double)this._trialRecord.DaysAllowed);

		this._trialRecord.LastAccessTime = ClockHelper.GetDate();
		this._trialRecord.Status = LicenseStatus.None;
		// DayCounter is what GetDaysUsed returns; Reset sets it to DaysAllowed.
		this._trialRecord.DayCounter = this._trialRecord.DaysAllowed;
		this._trialRecord.Save();
		this._trialRecord.Stream.Close();
		this._trialRecord.Stream = null;
	}

	public void Dispose()
	{
		if (this._trialRecord.Stream != null)
		{
			this._trialRecord.Stream.Close();
		}
	}

	public DateTime GetStartTime()
	{
		return this._trialRecord.StartTime;
	}

	public void SetStartTime(DateTime value)
	{
		this._trialRecord.StartTime = value;
		// Keeps LastAccessTime at or after StartTime.
		if (this._trialRecord.LastAccessTime < this._trialRecord.StartTime)
		{
			this._trialRecord.LastAccessTime = this._trialRecord.StartTime;
		}
	}

	public bool IsEnabled()
	{
		return this._trialRecord.IsEnabled;
	}

	public void SetEnabled(bool value)
	{
		this._trialRecord.IsEnabled = value;
	}

	public int GetDaysAllowed()
	{
		return this._trialRecord.DaysAllowed;
	}

	public int GetDaysUsed()
	{
		return this._trialRecord.DayCounter;
	}

	public DateTime GetExpiryDate()
	{
		return this._trialRecord.ExpiryDate;
	}

	public bool IsBlocked()
	{
		return this._trialRecord.IsBlocked;
	}

	public bool IsActive()
	{
		return this._trialRecord.IsActive;
	}

	public bool IsSuspended()
	{
		return this._trialRecord.IsSuspended;
	}

	public DateTime GetLastAccessTime()
	{
		return this._trialRecord.LastAccessTime;
	}

	public LicenseStatus GetStatus()
	{
		return this._trialRecord.Status;
	}
}
internal sealed class ResourceProvider
{
	private static ValueRegistry registry;
	/// <summary>
	/// ThreadStatic gives each thread its own cached stream, so threads never share a read
	/// position.
	/// </summary>
	[ThreadStatic]
	private static Stream resourceStream;

	/// <summary>
	/// The lock makes sure only one ValueRegistry is ever created; each call still gets a new
	/// accessor over that shared registry.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public static RegistryAccessor GetProvider()
	{
		if (registry != null)
		{
			return new RegistryAccessor(registry);
		}
		registry = new ValueRegistry();
		return new RegistryAccessor(registry);
	}

	public static Stream GetResourceStream()
	{
		if (resourceStream != null)
		{
			return resourceStream;
		}
		// GetManifestResourceStream returns null for an unknown name; null is not cached, so the
		// next call tries again.
		resourceStream = typeof(ResourceProvider).Assembly.GetManifestResourceStream("e90bebd290e041f79da03fbba3593a94");
		return resourceStream;
	}
}
internal sealed class UsageTracker : IDisposable
{
	private readonly UsageRecord _usageRecord;
	/// <summary>
	/// Only configures the record in memory; Commit and Complete load it before they record.
	/// </summary>
	public UsageTracker(int limit, bool enabled, Guid accountID)
	{
		this._usageRecord = new UsageRecord();
		this._usageRecord.Limit = limit;
		this._usageRecord.IsEnabled = enabled;
		this._usageRecord.AccountID = UsageRecord.ToAccountID(accountID);
	}

	public void Commit()
	{
		// Loads the stored state before recording, so the update builds on the saved count. The
		// false argument separates this from Complete.
		this._usageRecord.Load();
		this._usageRecord.Record(false);
	}

	public void Complete()
	{
		this._usageRecord.Load();
		// Same as Commit but passes true and then flushes the record.
		this._usageRecord.Record(true);
		this._usageRecord.Flush();
	}

	public void Reset()
	{
		this._usageRecord.IsPaused = false;
		this._usageRecord.IsBlocked = false;
		this._usageRecord.IsSuspended = false;
		this._usageRecord.IsFinal = false;
		this._usageRecord.UsedCount = 0;
		// Sets the count back to zero, clears every flag, dates the restart from ClockHelper,
		// saves, then closes and drops the stream.
		this._usageRecord.StartDate = ClockHelper.GetDate();
		this._usageRecord.LastAccessTime = ClockHelper.GetDate();
		this._usageRecord.Status = LicenseStatus.None;
		this._usageRecord.Save();
		this._usageRecord.Stream.Close();
		this._usageRecord.Stream = null;
	}

	public void Flush()
	{
		this._usageRecord.Flush();
	}

	public DateTime GetStartDate()
	{
		return this._usageRecord.StartDate;
	}

	public void SetStartDate(DateTime value)
	{
		this._usageRecord.StartDate = value;
		if (this._usageRecord.LastAccessTime < this._usageRecord.StartDate)
		{
			this._usageRecord.LastAccessTime = this._usageRecord.StartDate;
		}
	}

	public DateTime GetLastAccessTime()
	{
		return this._usageRecord.LastAccessTime;
	}

	public bool IsEnabled()
	{
		return this._usageRecord.IsEnabled;
	}

	public void SetEnabled(bool value)
	{
		this._usageRecord.IsEnabled = value;
	}

	public int GetRemainingCount()
	{
		if (this._usageRecord.IsBlocked)
		{
			return 0;
		}
		// Example: Limit 10 and UsedCount 3 give 7. A blocked record always gives 0, and a count
		// above the limit gives a negative number.
		return this._usageRecord.Limit - this._usageRecord.UsedCount;
	}

	public bool IsBlocked()
	{
		return this._usageRecord.IsBlocked;
	}

	public void SetBlocked(bool value)
	{
		this._usageRecord.IsBlocked = value;
	}

	public bool IsSuspended()
	{
		return this._usageRecord.IsSuspended;
	}

	public bool IsPaused()
	{
		return this._usageRecord.IsPaused;
	}

	public bool IsFinal()
	{
		return this._usageRecord.IsFinal;
	}

	public int GetUsedCount()
	{
		return this._usageRecord.UsedCount;
	}

	public LicenseStatus GetStatus()
	{
		return this._usageRecord.Status;
	}

	public int GetLimit()
	{
		return this._usageRecord.Limit;
	}

	public void Dispose()
	{
		if (this._usageRecord.Stream != null)
		{
			this._usageRecord.Stream.Close();
		}
	}
}
internal sealed class IntegerConverter
{
	public static byte[] ToByteArray(ByteSource data)
	{
		return data.ToByteArray();
	}
}
internal sealed class ByteArrayHelper
{
	public static bool ArrayEquals(byte[] a, byte[] c)
	{
		// Same reference, including both null, is equal; a single null is unequal.
		return a == c || (a != null && c != null && ByteArrayHelper.ElementsEqual(a, c));
	}

	public static byte[] CloneArray(byte[] a)
	{
		if (a != null)
		{
			return (byte[])a.Clone();
		}
		return null;
	}

	public static int ComputeChecksum(byte[] a)
	{
		int num = 0;
		if (a != null)
		{
			for (int i = 0; i != a.Length; i++)
			{
				// XOR of each byte shifted left by 0 to 3 bits in turn. Example: [1, 1] gives 1
				// XOR 2 = 3. Null or empty gives 0.
				num ^= (int)a[i] << i % 4;
			}
		}
		return num;
	}

	private static bool ElementsEqual(byte[] a, byte[] c)
	{
		if (a.Length != c.Length)
		{
			return false;
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] != c[i])
			{
				return false;
			}
		}
		return true;
	}
}
internal sealed class EnumerableFormatter
{
	public static string ToBracketedString(IEnumerable propertyNames)
	{
		// Opens with a resource prefix and puts a resource separator between items. An empty
		// sequence gives just the prefix and ']'. A null item throws.
		StringBuilder stringBuilder = new StringBuilder(ResourceStrings.GetString(1156959121));
		IEnumerator enumerator = propertyNames.GetEnumerator();
		if (enumerator.MoveNext())
		{
			stringBuilder.Append(enumerator.Current.ToString());
			while (enumerator.MoveNext())
			{
				stringBuilder.Append(ResourceStrings.GetString(1156943221));
				stringBuilder.Append(enumerator.Current.ToString());
			}
		}
		stringBuilder.Append(']');
		return stringBuilder.ToString();
	}
}
internal sealed class HexCodec
{
	private static readonly IHexEncoder encoder = new HexEncoder();

	public static byte[] DecodeHex(string s)
	{
		// Two hex characters make one byte; the rounded-up size is only the starting capacity.
		MemoryStream memoryStream = new MemoryStream((s.Length + 1) / 2);
		HexCodec.encoder.Decode(s, memoryStream);
		return memoryStream.ToArray();
	}

	public static byte[] EncodeHex(byte[] a)
	{
		// A null array throws when its Length is read.
		return HexCodec.EncodeHexRange(a, 0, a.Length);
	}

	public static byte[] EncodeHexRange(byte[] a, int offset, int length)
	{
		// Each byte becomes two hex characters, so twice the length fits without growing.
		MemoryStream memoryStream = new MemoryStream(length * 2);
		HexCodec.encoder.Encode(a, offset, length, memoryStream);
		return memoryStream.ToArray();
	}
}
