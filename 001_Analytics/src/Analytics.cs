/*
 * An in-memory byte stream over one array, and a command-line entry point that dispatches on its
 * first argument. ByteBuffer stores origin, position, length and capacity as absolute indices into
 * the same array, so its public getters subtract origin, while Seek and GetRange return raw
 * indices. Main passes every argument to Launcher.Run, which compares args[0] against decoded
 * command strings. One branch records an install date, a source and campaign value and two license
 * statuses under a LocalMachine registry key named after the product. Another relaunches the
 * executable without a window, and three more forward navigation, event or variable reports to an
 * analytics reporter.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

internal sealed class ByteBuffer : IDisposable
{
	private byte[] buffer;
	/// <summary>
	/// Absolute index where the view starts; only the sub-range constructor sets it above zero, and
	/// seeks and public lengths count from here.
	/// </summary>
	private int origin;
	private int position;
	/// <summary>
	/// Absolute end of the data (exclusive), not a count; GetLength returns length - origin.
	/// </summary>
	private int length;
	/// <summary>
	/// Absolute end of usable space; for a wrapped array it is the end of the range.
	/// </summary>
	private int capacity;
	/// <summary>
	/// Only the capacity constructor sets this, so only a self-allocated array can be reallocated
	/// by SetCapacity.
	/// </summary>
	private bool expandable;
	private bool writable;
	/// <summary>
	/// Gates GetBuffer only; GetRawBuffer returns the array regardless.
	/// </summary>
	private bool exposable;
	private bool isOpen;
	private bool disposed;

	public ByteBuffer() : this(0)
	{
	}

	/// <summary>
	/// Allocates its own array, so the buffer can grow and be exposed; length starts at zero.
	/// </summary>
	public ByteBuffer(int capacity)
	{
		if (capacity < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616312), StringDecoder.GetString(1141616311));
		}
		buffer = new byte[capacity];
		this.capacity = capacity;
		expandable = true;
		writable = true;
		exposable = true;
		origin = 0;
		isOpen = true;
	}

	public ByteBuffer(byte[] buffer) : this(buffer, true)
	{
	}

	/// <summary>
	/// Keeps the caller's array reference, so writes land in that array, length covers the whole of
	/// it, and the buffer cannot grow.
	/// </summary>
	public ByteBuffer(byte[] buffer, bool writable)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141616269), StringDecoder.GetString(1141616224));
		}
		this.buffer = buffer;
		length = capacity = buffer.Length;
		this.writable = writable;
		exposable = false;
		origin = 0;
		isOpen = true;
	}

	public ByteBuffer(byte[] buffer, int index, int count) : this(buffer, index, count, true, false)
	{
	}

	public ByteBuffer(byte[] buffer, int index, int count, bool writable) : this(buffer, index, count, writable, false)
	{
	}

	/// <summary>
	/// Views buffer[index, index + count): position starts at index and both length and capacity
	/// end at index + count. Example: index 4 and count 10 give origin 4, length 14 and GetLength
	/// 10.
	/// </summary>
	public ByteBuffer(byte[] buffer, int index, int count, bool writable, bool publiclyVisible)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141616504), StringDecoder.GetString(1141616224));
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616503), StringDecoder.GetString(1141616197));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616482), StringDecoder.GetString(1141616197));
		}
		// Subtracting instead of adding keeps index + count from overflowing.
		if (buffer.Length - index < count)
		{
			throw new ArgumentException(StringDecoder.GetString(1141615947));
		}
		this.buffer = buffer;
		origin = position = index;
		length = capacity = index + count;
		this.writable = writable;
		exposable = publiclyVisible;
		expandable = false;
		isOpen = true;
	}

	public bool CanRead()
	{
		return isOpen;
	}

	public bool CanSeek()
	{
		return isOpen;
	}

	public bool CanWrite()
	{
		return writable;
	}

	public void Close()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public void Dispose()
	{
		Close();
	}

	/// <summary>
	/// Only marks the stream closed and unwritable; the array itself is kept.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (!disposed)
		{
			if (disposing)
			{
				isOpen = false;
				writable = false;
				expandable = false;
			}
			disposed = true;
		}
	}

	/// <summary>
	/// Grows to the largest of the request, 256 and double the old capacity, and returns true only
	/// when it reallocated. Example: capacity 300 and value 310 give 600.
	/// </summary>
	private bool EnsureCapacity(int value)
	{
		// A negative request means an earlier int addition overflowed.
		if (value < 0)
		{
			throw new IOException(StringDecoder.GetString(1141616473));
		}
		if (value > capacity)
		{
			int newCapacity = value;
			if (newCapacity < 256)
			{
				newCapacity = 256;
			}
			if (newCapacity < capacity * 2)
			{
				newCapacity = capacity * 2;
			}
			SetCapacity(newCapacity);
			return true;
		}
		return false;
	}

	public void Flush()
	{
	}

	public byte[] GetBuffer()
	{
		if (!exposable)
		{
			throw new UnauthorizedAccessException(StringDecoder.GetString(1141616455));
		}
		return buffer;
	}

	internal byte[] GetRawBuffer()
	{
		return buffer;
	}

	internal void GetRange(out int start, out int end)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		start = origin;
		end = length;
	}

	internal int GetPosition()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		return position;
	}

	/// <summary>
	/// Little-endian: the byte at the old position is the lowest. Position advances before the
	/// check, so a short read clamps it to length and then throws. Example: bytes 01 02 00 00 give
	/// 513.
	/// </summary>
	internal int ReadInt32()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		int end = position += 4;
		if (end > length)
		{
			position = length;
			throw new Exception(StringDecoder.GetString(1141616388));
		}
		return buffer[end - 4] | buffer[end - 3] << 8 | buffer[end - 2] << 16 | buffer[end - 1] << 24;
	}

	/// <summary>
	/// Skips at most the remaining bytes, and none when position is already past length; returns
	/// the number skipped.
	/// </summary>
	internal int SkipBytes(int count)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		int skipped = length - position;
		if (skipped > count)
		{
			skipped = count;
		}
		if (skipped < 0)
		{
			skipped = 0;
		}
		position += skipped;
		return skipped;
	}

	public int GetCapacity()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		return capacity - origin;
	}

	/// <summary>
	/// Copies the first length bytes from index 0, so data before origin is kept; a value of 0
	/// drops the array. Setting the current capacity is a no-op even when the buffer cannot grow.
	/// </summary>
	public void SetCapacity(int value)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (value != capacity)
		{
			if (!expandable)
			{
				throw new Exception(StringDecoder.GetString(1141616619));
			}
			// Capacity can never drop below the end of the data.
			if (value < length)
			{
				throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616587), StringDecoder.GetString(1141616582));
			}
			if (value > 0)
			{
				byte[] newBuffer = new byte[value];
				if (length > 0)
				{
					Buffer.BlockCopy(buffer, 0, newBuffer, 0, length);
				}
				buffer = newBuffer;
			}
			else
			{
				buffer = null;
			}
			capacity = value;
		}
	}

	public long GetLength()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		return length - origin;
	}

	public long GetRelativePosition()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		return position - origin;
	}

	/// <summary>
	/// Measured from origin; a position past length is allowed, after which reads return nothing
	/// and the next write zero-fills the gap.
	/// </summary>
	public void SetPosition(long value)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (value < 0L)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616537), StringDecoder.GetString(1141616197));
		}
		if (value > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616532), StringDecoder.GetString(1141616515));
		}
		position = origin + (int)value;
	}

	/// <summary>
	/// Copies min(count, length - position) bytes and advances by that number, returning 0 at or
	/// past the end.
	/// </summary>
	public int Read(byte[] destination, int offset, int count)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (destination == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141614680), StringDecoder.GetString(1141616224));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614679), StringDecoder.GetString(1141616197));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614658), StringDecoder.GetString(1141616197));
		}
		if (destination.Length - offset < count)
		{
			throw new ArgumentException(StringDecoder.GetString(1141615947));
		}
		int available = length - position;
		if (available > count)
		{
			available = count;
		}
		if (available <= 0)
		{
			return 0;
		}
		// Runs of up to 8 bytes are copied in a loop, longer ones with Buffer.BlockCopy.
		if (available <= 8)
		{
			int i = available;
			while (--i >= 0)
			{
				destination[offset + i] = buffer[position + i];
			}
		}
		else
		{
			Buffer.BlockCopy(buffer, position, destination, offset, available);
		}
		position += available;
		return available;
	}

	public int ReadByte()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (position >= length)
		{
			return -1;
		}
		return buffer[position++];
	}

	/// <summary>
	/// Offsets are relative to origin, position or length, but the return value is the absolute
	/// index. Example: origin 4 and Begin with offset 2 return 6. Seeking before origin throws.
	/// </summary>
	public long Seek(long offset, SeekOrigin loc)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (offset > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614649), StringDecoder.GetString(1141616515));
		}
		switch (loc)
		{
		case SeekOrigin.Begin:
			if (offset < 0L)
			{
				throw new IOException(StringDecoder.GetString(1141614644));
			}
			position = origin + (int)offset;
			break;
		case SeekOrigin.Current:
			if (offset + position < origin)
			{
				throw new IOException(StringDecoder.GetString(1141614644));
			}
			position += (int)offset;
			break;
		case SeekOrigin.End:
			if (length + offset < origin)
			{
				throw new IOException(StringDecoder.GetString(1141614644));
			}
			position = length + (int)offset;
			break;
		default:
			throw new ArgumentException(StringDecoder.GetString(1141614608));
		}
		return position;
	}

	/// <summary>
	/// The new length counts from origin. If the array was not reallocated, the bytes exposed by
	/// lengthening are cleared because they may hold old data; a new array from EnsureCapacity is
	/// already zero.
	/// </summary>
	public void SetLength(long value)
	{
		if (!writable)
		{
			throw new Exception(StringDecoder.GetString(1141614833));
		}
		if (value > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614809), StringDecoder.GetString(1141616515));
		}
		if (value < 0L || value > int.MaxValue - origin)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614804), StringDecoder.GetString(1141616515));
		}
		int newLength = origin + (int)value;
		if (!EnsureCapacity(newLength) && newLength > length)
		{
			Array.Clear(buffer, length, newLength - length);
		}
		length = newLength;
		// Keeps the position from pointing past the shortened data.
		if (position > newLength)
		{
			position = newLength;
		}
	}

	/// <summary>
	/// Copies from origin to length, independent of position.
	/// </summary>
	public byte[] ToArray()
	{
		byte[] copy = new byte[length - origin];
		Buffer.BlockCopy(buffer, origin, copy, 0, length - origin);
		return copy;
	}

	public void Write(byte[] source, int offset, int count)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (!writable)
		{
			throw new Exception(StringDecoder.GetString(1141614833));
		}
		if (source == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141614787), StringDecoder.GetString(1141616224));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614782), StringDecoder.GetString(1141616197));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614773), StringDecoder.GetString(1141616197));
		}
		if (source.Length - offset < count)
		{
			throw new ArgumentException(StringDecoder.GetString(1141615947));
		}
		int end = position + count;
		// A negative end means position + count overflowed.
		if (end < 0)
		{
			throw new IOException(StringDecoder.GetString(1141616473));
		}
		if (end > length)
		{
			// A write after seeking past length leaves a gap that must read as zeros, unless the
			// array was just reallocated and is zero already.
			bool mustZero = position > length;
			if (end > capacity && EnsureCapacity(end))
			{
				mustZero = false;
			}
			if (mustZero)
			{
				Array.Clear(buffer, length, end - length);
			}
			length = end;
		}
		if (count <= 8)
		{
			int i = count;
			while (--i >= 0)
			{
				buffer[position + i] = source[offset + i];
			}
		}
		else
		{
			Buffer.BlockCopy(source, offset, buffer, position, count);
		}
		position = end;
	}

	public void WriteByte(byte value)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (!writable)
		{
			throw new Exception(StringDecoder.GetString(1141614833));
		}
		// Same gap handling as Write, for a single byte at or past the end.
		if (position >= length)
		{
			int newLength = position + 1;
			bool mustZero = position > length;
			if (newLength >= capacity && EnsureCapacity(newLength))
			{
				mustZero = false;
			}
			if (mustZero)
			{
				Array.Clear(buffer, length, position - length);
			}
			length = newLength;
		}
		buffer[position++] = value;
	}

	/// <summary>
	/// Writes the bytes from origin to length whatever the current position.
	/// </summary>
	public void WriteTo(Stream stream)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141614752), StringDecoder.GetString(1141614751));
		}
		stream.Write(buffer, origin, length - origin);
	}
}

internal sealed class Launcher
{
	public Launcher()
	{
	}

	/// <summary>
	/// Keeps ASCII letters, digits and underscores in order and drops everything else; a null value
	/// throws in the loop. Example: "ab-c_1!" becomes "abc_1".
	/// </summary>
	private static string Sanitize(string value)
	{
		string result = string.Empty;
		foreach (char c in value)
		{
			if (c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c >= '0' && c <= '9' || c == '_')
			{
				result += c.ToString();
			}
		}
		return result;
	}

	public static void Run(string[] args)
	{
		// With no arguments nothing runs; an unmatched command also falls through with no effect.
		if (args.Length < 1)
		{
			return;
		}

		string command = args[0];
		if (command == StringDecoder.GetString(1141613618))
		{
			// The key path is a decoded prefix followed by the product name; a missing key is
			// created under a decoded parent, with null treated as empty.
			string keyPath = StringDecoder.GetString(1141613795) + ProductConstants.ProductName;
			if (!Ixledor.Library.Registry.KeyExists(RegistryHive.LocalMachine, keyPath))
			{
				Ixledor.Library.Registry.CreateKey(RegistryHive.LocalMachine, StringDecoder.GetString(1141613779), ProductConstants.ProductName ?? string.Empty);
			}

			// The install date is written only when the value is missing or empty. It comes from
			// the install directory's creation time when that directory exists, otherwise the
			// current time, formatted with a decoded pattern and a fixed culture.
			if (string.IsNullOrEmpty(Ixledor.Library.Registry.ReadString(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613762))))
			{
				DateTime installDate = DateTime.Now;
				if (Directory.Exists(Ixledor.Library.Directories.Install(ProductConstants.ProductName)))
				{
					installDate = File.GetCreationTime(Ixledor.Library.Directories.Install(ProductConstants.ProductName));
				}
				Ixledor.Library.Registry.WriteString(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613762), installDate.ToString(StringDecoder.GetString(1141613744), CultureInfo.CreateSpecificCulture(StringDecoder.GetString(1141613736))));
			}

			string stored = Ixledor.Library.Registry.ReadString(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613732));
			// A stored value containing any character Sanitize would drop is discarded whole.
			if (!string.IsNullOrEmpty(stored) && !Sanitize(stored).Equals(stored))
			{
				stored = string.Empty;
			}

			// The source defaults to the product name, and a third argument overrides it.
			string source = ProductConstants.ProductName;
			if (args.Length >= 3)
			{
				source = args[2];
			}
			source = Sanitize(source);

			string campaignFromFile = string.Empty;
			// Takes the last backslash-separated segment of args[1] and splits it on underscores;
			// with three or more parts and a last part ending in a decoded suffix, the
			// second-to-last part becomes the campaign. Example: x_camp_tail followed by that
			// suffix yields camp.
			if (args.Length >= 2)
			{
				string[] pathParts = args[1].Split(new char[] { '\\' });
				if (pathParts.Length != 0)
				{
					string[] nameParts = pathParts[pathParts.Length - 1].Split(new char[] { '_' });
					if (nameParts.Length >= 3 && nameParts[nameParts.Length - 1].EndsWith(StringDecoder.GetString(1141613713)))
					{
						campaignFromFile = Sanitize(nameParts[nameParts.Length - 2]);
					}
				}
			}

			// One stored part counts as the source when it equals the current source and as the
			// campaign otherwise; two parts are source then campaign; three or more leave both
			// empty.
			string[] storedParts = stored.Split(new char[] { '_' });
			string sourcePart = string.Empty;
			string campaignPart = string.Empty;
			if (storedParts.Length == 1)
			{
				if (!storedParts[0].Equals(source))
				{
					campaignPart = storedParts[0];
				}
				else
				{
					sourcePart = storedParts[0];
				}
			}
			else if (storedParts.Length == 2)
			{
				sourcePart = storedParts[0];
				campaignPart = storedParts[1];
			}
			// A nonempty current source and a nonempty campaign from the file name both override
			// the stored parts.
			if (!string.IsNullOrEmpty(source))
			{
				sourcePart = source;
			}
			if (!string.IsNullOrEmpty(campaignFromFile))
			{
				campaignPart = campaignFromFile;
			}

			string combined = string.Join(StringDecoder.GetString(1141613708), new string[] { sourcePart, campaignPart });
			Ixledor.Library.Registry.WriteString(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613732), combined);

			string first;
			string second;
			// The validators run only when license data loads, but both statuses below are written
			// in either case.
			if (LicenseStore.TryLoadLicense(out first, out second))
			{
				LicenseValidator.GetInstance().Validate(second, first);
				OfflineLicenseValidator.GetInstance().Validate(second, first);
			}

			Ixledor.Library.Registry.WriteDword(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613700) + AppInfoProvider.dhi().dhh(), LicenseValidator.GetInstance().GetStatus());
			Ixledor.Library.Registry.WriteDword(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613949) + AppInfoProvider.dhi().dhh(), OfflineLicenseValidator.GetInstance().GetStatus());
		}
		else if (command == StringDecoder.GetString(1141613594))
		{
			// Relaunches this same executable with the remaining arguments and no console window.
			// Each argument is quoted (backslashes before a quote or the end doubled), so one with
			// spaces, such as a path, reaches the new process whole.
			Process.Start(new ProcessStartInfo
			{
				FileName = Assembly.GetExecutingAssembly().Location,
				Arguments = string.Join(StringDecoder.GetString(1141613930), Array.ConvertAll(args, argument => "\"" + Regex.Replace(Regex.Replace(argument, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\""), 1, args.Length - 1),
				CreateNoWindow = true,
				UseShellExecute = false
			});
		}
		else if (command == StringDecoder.GetString(1141613591))
		{
			// At least three arguments must follow the command.
			if (args.Length < 4)
			{
				return;
			}
			// Joins every argument after the command with '/', args[1] included. Example: cmd, a,
			// b, c gives "a/b/c".
			StringBuilder path = new StringBuilder();
			for (int i = 1; i < args.Length; i++)
			{
				path.Append(args[i]);
				if (i != args.Length - 1)
				{
					path.Append('/');
				}
			}
			Ixledor.Analytics.Reporter.ReportSource reportSource;
			// If args[1] matches either decoded name, the report is marked as coming from the
			// installer, otherwise from the application.
			if (args[1] == StringDecoder.GetString(1141613922) || args[1] == StringDecoder.GetString(1141613906))
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.INSTALLER;
			}
			else
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.APPLICATION;
			}
			Ixledor.Analytics.Reporter.GetDefaultReporter(args[1]).ReportNavigation(path.ToString(), reportSource);
		}
		else if (command == StringDecoder.GetString(1141613572))
		{
			if (args.Length < 4)
			{
				return;
			}
			Ixledor.Analytics.Reporter.ReportSource reportSource;
			if (args[1] == StringDecoder.GetString(1141613922) || args[1] == StringDecoder.GetString(1141613906))
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.INSTALLER;
			}
			else
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.APPLICATION;
			}
			// args[1] picks the reporter and is also passed as the first field; arguments after
			// args[3] are ignored.
			Ixledor.Analytics.Reporter.GetDefaultReporter(args[1]).ReportEvent(args[1], args[2], args[3], reportSource);
		}
		else if (command == StringDecoder.GetString(1141613808))
		{
			if (args.Length < 4)
			{
				return;
			}
			Ixledor.Analytics.Reporter.ReportSource reportSource;
			if (args[1] == StringDecoder.GetString(1141613922) || args[1] == StringDecoder.GetString(1141613906))
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.INSTALLER;
			}
			else
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.APPLICATION;
			}
			// Same argument use as the event branch, sent as a variable report.
			Ixledor.Analytics.Reporter.GetDefaultReporter(args[1]).ReportVariable(args[1], args[2], args[3], reportSource);
		}
	}

	/// <summary>
	/// Forwards the raw arguments; every command is handled by Run.
	/// </summary>
	internal static void Main(string[] args)
	{
		Run(args);
	}
}
