/*
 * Returns strings by integer id, decoding each from an embedded manifest resource and caching
 * results. GetString locks the cache and either returns a cached entry or calls Decode. The first
 * Decode opens the resource and reads a header that selects a shared key, a fixed per-entry key
 * length or per-entry lengths. It also derives a stream key from the static constructor's caller
 * check, ProcessInfo.GetStamp and a Sequences.Generator run. Each id then maps to a stream
 * position, whose entry is unmasked, optionally decompressed and converted to a string.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

internal static partial class StringDecoder
{
	/// <summary>
	/// Open-addressing table keyed by int, with linear probing that wraps around. The length is
	/// always a power of two so that hash &amp; (length - 1) picks the home slot. A null value
	/// marks an empty slot.
	/// </summary>
	internal sealed class StringCache
	{
		internal struct CacheEntry
		{
			public int hash;

			public string value;
		}

		private StringDecoder.StringCache.CacheEntry[] entries;

		private int count;

		public StringCache()
		{
			entries = new StringDecoder.StringCache.CacheEntry[16];
		}

		/// <summary>
		/// Capacity is doubled and then rounded up to a power of two of at least 16. For example,
		/// 20 becomes 40 and then size 64. If the doubling goes negative the size stays 16, and if
		/// rounding overflows it falls back to 16.
		/// </summary>
		public StringCache(int capacity)
		{
			int size = 16;
			capacity <<= 1;
			while (size < capacity && size > 0)
			{
				size <<= 1;
			}
			if (size < 0)
			{
				size = 16;
			}
			entries = new StringDecoder.StringCache.CacheEntry[size];
		}

		public int Count()
		{
			return count;
		}

		/// <summary>
		/// Reinserts every live entry into a table of twice the length and recounts them. If
		/// doubling overflows, the current table is kept.
		/// </summary>
		private void Grow()
		{
			StringDecoder.StringCache.CacheEntry[] oldEntries = entries;
			int oldLength = oldEntries.Length;
			int newLength = oldLength * 2;
			if (newLength <= 0)
			{
				return;
			}
			StringDecoder.StringCache.CacheEntry[] newEntries = new StringDecoder.StringCache.CacheEntry[newLength];
			int newCount = 0;
			for (int i = 0; i < oldLength; i++)
			{
				string value = oldEntries[i].value;
				if (value != null)
				{
					int hash = oldEntries[i].hash;
					int j = hash & newLength - 1;
					while (true)
					{
						if (newEntries[j].value == null)
						{
							newEntries[j].value = value;
							newEntries[j].hash = hash;
							newCount++;
							break;
						}
						j++;
						if (j >= newLength)
						{
							j = 0;
						}
					}
				}
			}
			entries = newEntries;
			count = newCount;
		}

		/// <summary>
		/// Probes from the home slot until it finds a matching hash or an empty slot. It returns
		/// null when the id is absent.
		/// </summary>
		public string Find(int hash)
		{
			StringDecoder.StringCache.CacheEntry[] table = entries;
			int length = table.Length;
			int index = hash & length - 1;
			string result = null;
			while (true)
			{
				if (table[index].hash == hash)
				{
					result = table[index].value;
					break;
				}
				if (table[index].value == null)
				{
					break;
				}
				index++;
				if (index >= length)
				{
					index = 0;
				}
			}
			return result;
		}

		public void Store(int hash, string value)
		{
			StringDecoder.StringCache.CacheEntry[] table = entries;
			int length = table.Length;
			// Keeps the table at most half full. With 16 slots, the ninth new entry triggers Grow
			// to 32. Storing an existing hash replaces its value without changing the count.
			int limit = length >> 1;
			int index = hash & length - 1;
			while (true)
			{
				int existing = table[index].hash;
				bool empty = table[index].value == null;
				if (existing == hash || empty)
				{
					table[index].value = value;
					if (empty)
					{
						table[index].hash = hash;
						count++;
						if (count > limit)
						{
							Grow();
						}
					}
					return;
				}
				index++;
				if (index >= length)
				{
					index = 0;
				}
			}
		}
	}

	/// <summary>
	/// Reads little-endian integers through a 4-byte scratch buffer and exposes its stream so
	/// Decode can seek it directly.
	/// </summary>
	private sealed class BinaryStreamReader
	{
		private Stream stream;

		private byte[] buffer;

		public BinaryStreamReader(Stream input)
		{
			stream = input;
			buffer = new byte[4];
		}

		public Stream GetStream()
		{
			return stream;
		}

		public short ReadInt16()
		{
			FillBuffer(2);
			// For example, bytes 0x34 then 0x12 give 0x1234.
			return (short)((int)buffer[0] | (int)buffer[1] << 8);
		}

		public int ReadInt32()
		{
			FillBuffer(4);
			return (int)buffer[0] | (int)buffer[1] << 8 | (int)buffer[2] << 16 | (int)buffer[3] << 24;
		}

		private void ThrowEndOfStream()
		{
			throw new EndOfStreamException();
		}

		/// <summary>
		/// Repeats Read until all requested bytes arrive and throws EndOfStreamException if the
		/// stream ends first.
		/// </summary>
		private void FillBuffer(int length)
		{
			int read;
			if (length != 1)
			{
				int filled = 0;
				do
				{
					read = stream.Read(buffer, filled, length - filled);
					if (read == 0)
					{
						ThrowEndOfStream();
					}
					filled += read;
				}
				while (filled < length);
			}
			else
			{
				read = stream.ReadByte();
				if (read == -1)
				{
					ThrowEndOfStream();
				}
				buffer[0] = (byte)read;
			}
		}

		public void Close()
		{
			Stream disposable = stream;
			stream = null;
			if (disposable != null)
			{
				disposable.Close();
			}
			buffer = null;
		}

		/// <summary>
		/// Unlike FillBuffer, this returns a shorter array instead of throwing when the stream ends
		/// early.
		/// </summary>
		public byte[] ReadBytes(int length)
		{
			if (length < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			byte[] result = new byte[length];
			int total = 0;
			do
			{
				int read = stream.Read(result, total, length);
				if (read == 0)
				{
					break;
				}
				total += read;
				length -= read;
			}
			while (length > 0);
			if (total != result.Length)
			{
				byte[] trimmed = new byte[total];
				Buffer.BlockCopy(result, 0, trimmed, 0, total);
				result = trimmed;
			}
			return result;
		}
	}

	private static byte[] publicKeyToken;

	/// <summary>
	/// When the header selects it, this is the key length for every entry; -1 means each entry
	/// stores its own length.
	/// </summary>
	private static short fixedKeyLength;

	private static StringDecoder.CallerFlags callerFlags;

	/// <summary>
	/// Set by the static constructor, then consumed once and zeroed by the first Decode.
	/// </summary>
	private static int callerCheck;

	/// <summary>
	/// Accumulated during initialization and compared against constants later to choose between
	/// decoding paths.
	/// </summary>
	private static int state;

	private static StringDecoder.StringCache cache;

	/// <summary>
	/// Non-null only after the first Decode has opened the resource, which is how Decode knows
	/// initialization has already run.
	/// </summary>
	private static StringDecoder.BinaryStreamReader reader;

	private static int streamKey;

	private static byte[] sharedKey;

	[MethodImpl(MethodImplOptions.NoInlining)]
	static StringDecoder()
	{
		int depth, mix;
		int seed = 1023293533;
		mix = seed ^ 1293214944;
		cache = new StringDecoder.StringCache(-1360455671 - seed - mix);
		depth = 1;
		int check;
		StackTrace trace = new StackTrace(depth, false);
		depth--;
		Type callerType;
		StackFrame frame = trace.GetFrame(depth);
		check = (1 - (-1332885930 + seed + mix)) ^ -((seed ^ 1674462852) - mix);
		MethodBase method = (frame == null) ? null : frame.GetMethod();
		if (frame != null)
		{
			check ^= 1 - ((seed + 1605280863) ^ mix);
		}
		callerType = (method == null) ? null : method.DeclaringType;
		if (callerType == typeof(RuntimeMethodHandle))
		{
			check ^= -1360455615 - seed - mix + depth;
			callerFlags = StringDecoder.CallerFlags.RuntimeCaller | callerFlags;
		}
		else if (callerType == null)
		{
			check ^= -((seed ^ -1293243689) + mix) - 3;
			callerFlags |= StringDecoder.CallerFlags.NoCaller;
		}
		else if (callerType.Assembly != typeof(StringDecoder).Assembly)
		{
			callerFlags = StringDecoder.CallerFlags.ForeignCaller | callerFlags;
			check ^= -636254205 - seed - mix;
		}
		else
		{
			check ^= -((-1293222655 ^ seed) + mix) - 3 - depth;
			callerFlags |= StringDecoder.CallerFlags.OwnCaller;
		}
		callerCheck = check + callerCheck;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string GetString(int id)
	{
		string result;
		// The lock also serializes Decode, which shares the reader's position and the static key
		// state, so seek-and-read sequences from different threads cannot interleave.
		lock (cache)
		{
			string cached = cache.Find(id);
			result = (cached != null) ? cached : Decode(id);
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static string Decode(int id)
	{
		int seed = -358195623;
		int mix = seed + 1469842570;
		int part, key;
		string result = null;
		while (true)
		{
			// One-time setup: open the resource, read its header, load the token and derive
			// streamKey.
			if (reader == null)
			{
				Assembly executing = Assembly.GetExecutingAssembly();
				Assembly owner = Assembly.GetCallingAssembly();
				state |= 755061694 - seed - mix;
				Assembly source = executing;
				// The resource name is assembled from 16-bit halves of computed constants.
				StringBuilder nameBuilder = new StringBuilder();
				part = (2007098504 + seed) ^ mix;
				nameBuilder.Append((char)(part >> 16)).Append((char)part);
				part = 1290330432 - seed - mix;
				nameBuilder.Append((char)(part >> 16)).Append((char)part);
				part = (924443512 ^ seed) + mix;
				nameBuilder.Append((char)(part >> 16)).Append((char)part);
				part = (1290445115 - seed) ^ mix;
				nameBuilder.Append((char)part).Append((char)(part >> 16));
				part = (seed ^ -1997742916) - mix;
				nameBuilder.Append((char)part).Append((char)(part >> 16));
				part = -932570249 - seed + mix;
				nameBuilder.Append((char)part).Append((char)(part >> 16));
				part = seed ^ -1461445454 ^ mix;
				nameBuilder.Append((char)part);
				Stream resource = source.GetManifestResourceStream(nameBuilder.ToString());
				int skip = 2;
				// Inspects the calling frame the same way the static constructor does, but folds
				// the results into state instead.
				StackTrace trace = new StackTrace(skip, false);
				state ^= (-1469836100 - seed + mix) | skip;
				skip -= 2;
				StackFrame frame = trace.GetFrame(skip);
				MethodBase method = (frame == null) ? null : frame.GetMethod();
				state ^= skip + ((-1461437126 ^ seed) - mix);
				Type callerType = (method == null) ? null : method.DeclaringType;
				if (frame == null)
				{
					state ^= -1469623255 - seed + mix;
				}
				bool suspicious = callerType == typeof(RuntimeMethodHandle);
				state ^= (seed + 1469842410) ^ mix;
				if (!suspicious)
				{
					suspicious = callerType == null;
					if (suspicious)
					{
						state ^= (-1461459665 ^ seed) - mix;
					}
				}
				if (suspicious == (trace != null))
				{
					state ^= 32;
				}
				state ^= (-753444822 + seed + mix) | (1 + skip);
				reader = new StringDecoder.BinaryStreamReader(resource);
				// A masked first int16 of zero means the next int16 is the fixed per-entry key
				// length. Any other value is the length of a single key shared by all entries.
				short keyLength = (short)(reader.ReadInt16() ^ (short)(1 - (753447509 - seed - mix)));
				if (keyLength == 0)
				{
					fixedKeyLength = (short)(reader.ReadInt16() ^ (short)(-((-753438959 + seed) ^ mix)));
				}
				else
				{
					sharedKey = reader.ReadBytes(keyLength);
				}
				owner = executing;
				AssemblyName assemblyName;
				// GetName can throw, so the fallback parses FullName instead.
				try
				{
					assemblyName = owner.GetName();
				}
				catch
				{
					assemblyName = new AssemblyName(owner.FullName);
				}
				publicKeyToken = assemblyName.GetPublicKeyToken();
				if (publicKeyToken != null && publicKeyToken.Length == 0)
				{
					publicKeyToken = null;
				}
				// callerCheck feeds the key only on this first pass, since it is zeroed here.
				key = callerCheck;
				callerCheck = 0;
				long stamp = ProcessInfo.GetStamp();
				key ^= (int)(uint)stamp;
				key ^= (929622627 ^ seed) + mix;
				key ^= 1170962093 - seed - mix;
				int start = key;
				int factor = ((seed + -136927431) ^ mix) ^ start;
				int accumulator = 0;
				int hash = ((seed ^ -1461442103) - mix) * factor % ((1497288885 + seed) ^ mix);
				int generatorSeed = hash;
				// The generator's output is folded into hash, and the result is added into the key
				// below.
				ICursor<int> cursor = ((ISequence<int>)new Sequences.Generator(-1469842572 - seed + mix) { Seed = generatorSeed }).GetCursor();
				try
				{
					while (((ICursor)cursor).MoveNext())
					{
						int step = cursor.Current();
						hash ^= accumulator + step;
						accumulator += hash >> 3;
					}
				}
				finally
				{
					if (cursor != null)
					{
						cursor.Dispose();
					}
				}
				int mixed = hash;
				key ^= 1 - ((976935864 + seed) ^ mix);
				key += mixed;
				state = (state & (-1201407256 - seed + mix)) ^ ((seed + 1469848078) ^ mix);
				streamKey = key;
				// If none of the masked caller flag bits is set, state is replaced by a constant,
				// which changes the later checks.
				if (((int)callerFlags & (-((seed ^ -1461437303) - mix) - 3)) == 0)
				{
					state = (753477554 - seed) ^ mix;
				}
			}
			else
			{
				key = streamKey;
			}
			// In this state Decode returns a fixed three-character string built from constants
			// without reading the stream.
			if (state == 1469886532 + seed - mix)
			{
				char[] marker = new char[3];
				marker[0] = (char)(seed ^ -1461437214 ^ mix);
				marker[1] = '0';
				marker[2] = (char)(-1469842482 - seed + mix);
				result = new string(marker);
				return result;
			}
			// The id is XORed with constants and the key to give the byte position of its entry.
			int position = id ^ ((seed + 767961661) ^ mix) ^ key;
			position ^= 1265206752 - seed - mix;
			reader.GetStream().Position = (long)position;
			byte[] entryKey;
			if (sharedKey != null)
			{
				entryKey = sharedKey;
			}
			else
			{
				short entryKeyLength;
				if (fixedKeyLength == -1)
				{
					entryKeyLength = (short)(reader.ReadInt16() ^ ((seed + 1469820738) ^ mix) ^ position);
				}
				else
				{
					entryKeyLength = fixedKeyLength;
				}
				if (entryKeyLength == 0)
				{
					entryKey = null;
				}
				else
				{
					entryKey = reader.ReadBytes(entryKeyLength);
					// Entry key bytes are unmasked with streamKey bytes in rotation. Index i uses
					// bits (i & 3) * 8 upward, so i = 5 uses bits 8 to 15.
					for (int i = 0; i != entryKey.Length; i = 1 + i)
					{
						entryKey[i] ^= (byte)(streamKey >> ((i & 3) << 3));
					}
				}
			}
			int flags = reader.ReadInt32() ^ position ^ (1 - ((218911671 ^ seed) - mix)) ^ key;
			// This flags value marks a redirect: the next four bytes give another id. If that id
			// is cached, its string is returned; otherwise the loop decodes it through the same
			// steps.
			if (flags == ((-753451324 + seed) ^ mix))
			{
				byte[] target = reader.ReadBytes(4);
				id = ((1987897728 ^ seed) - mix) ^ key;
				// Bytes map as target[2] to bits 0 to 7, target[0] to 8 to 15, target[3] to 16 to
				// 23 and target[1] to 24 to 31.
				id = (target[2] | target[3] << 16 | target[0] << 8 | target[1] << 24) ^ -id;
				result = cache.Find(id);
				if (result != null)
				{
					return result;
				}
				continue;
			}
			// Three flag bits choose single-byte characters, skipping interning and decompression.
			// The mask then leaves the payload byte count.
			bool asChars = (flags & (-932971658 - seed + mix)) != 0;
			bool noIntern = (flags & (seed + -677641078 - mix)) != 0;
			bool compressed = (flags & (-387695430 ^ seed ^ mix)) != 0;
			flags &= (656130885 ^ seed) + mix;
			byte[] keyBytes = entryKey;
			byte[] data = reader.ReadBytes(flags);
			byte keyByte = keyBytes[1];
			int length = data.Length;
			// Each byte is XORed with key byte 1, with the previous encoded byte plus 3, and with
			// a byte from a 32-bit linear congruential generator. The generator advances on even
			// indices, and its upper 16 bits supply two bytes, low byte first. Because previous
			// holds the encoded byte, each step needs only the stream and the key.
			byte previous = (byte)((11 + length) ^ (keyByte + 7));
			uint generator = (keyBytes[0] | (uint)keyBytes[2] << 8) + ((uint)previous << 3);
			int index = 0;
			ushort bits = 0;
			while (index < length)
			{
				if ((index & 1) == 0)
				{
					generator = generator * (uint)((753368951 - seed) ^ mix) + (uint)((seed ^ 1463969209) + mix);
					bits = (ushort)(generator >> 16);
				}
				byte low = (byte)bits;
				bits >>= 8;
				byte current = data[index];
				data[index] = (byte)(keyByte ^ current ^ (previous + 3) ^ low);
				index++;
				previous = current;
			}
			byte[] plain = data;
			// Each token byte is rotated left by 3 bits before the XOR, so 0x81 becomes 0x0C. Only
			// indices i & 7 are read, so eight token bytes are used.
			if ((publicKeyToken != null) != (state != ((755058878 - seed) ^ mix)))
			{
				for (int i = 0; i < flags; i++)
				{
					byte tokenByte = publicKeyToken[i & 7];
					tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
					plain[i] = (byte)(plain[i] ^ tokenByte);
				}
			}
			int check = state - 12;
			byte[] output;
			int outputLength;
			if (!compressed)
			{
				output = plain;
				outputLength = flags;
			}
			else
			{
				// In compressed entries the first four bytes give the output length in this byte
				// order, and compressed data starts at offset 4.
				outputLength = plain[2] | plain[0] << 16 | plain[3] << 8 | plain[1] << 24;
				output = new byte[outputLength];
				Decompress(plain, 4, output);
			}
			// Single-byte mode maps each byte to a character code from 0 to 255. Otherwise the
			// bytes are read as UTF-16 little-endian.
			if (asChars && check == seed + -751843522 + mix)
			{
				char[] chars = new char[outputLength];
				for (int i = 0; i < outputLength; i++)
				{
					chars[i] = (char)output[i];
				}
				result = new string(chars);
			}
			else
			{
				result = Encoding.Unicode.GetString(output, 0, output.Length);
			}
			check += ((-1461437243 ^ seed ^ mix) + (3 & check)) << 5;
			// When check does not match, the decoded text is replaced by a number formatted with a
			// one-character format built from a constant.
			if (check != -751839394 + seed + mix)
			{
				int number = (flags + id) ^ (754387892 - seed - mix) ^ (check & (seed + -753450031 + mix));
				StringBuilder format = new StringBuilder();
				part = (-1461437086 ^ seed) - mix;
				format.Append((char)(byte)part);
				result = number.ToString(format.ToString());
			}
			// Entries flagged against interning are also left out of the cache, so every GetString
			// call for that id decodes it again.
			if (!noIntern)
			{
				result = string.Intern(result);
				cache.Store(id, result);
			}
			return result;
		}
	}

	/// <summary>
	/// Expands a back-reference stream. One control byte covers eight items, lowest bit first. A
	/// clear bit copies one literal byte. A set bit reads two bytes: the top six bits plus 3 give
	/// the count (3 to 66) and the low 10 bits give the distance. For example, bytes 0x08 and 0x01
	/// give count 5 and distance 1, repeating the last byte five times. Decoding stops when the
	/// output is full or a distance points before its start.
	/// </summary>
	private static void Decompress(byte[] input, int offset, byte[] output)
	{
		int written = 0;
		int bit = 128;
		int control = 0;
		int total = output.Length;
		while (written < total)
		{
			// bit starts at 128, so the first shift reaches 256 and loads the first control byte.
			if ((bit = bit << 1) == 256)
			{
				bit = 1;
				control = input[offset++];
			}
			if ((control & bit) != 0)
			{
				int count = (input[offset] >> 2) + 3;
				int distance = (input[offset] << 8 | input[offset + 1]) & 1023;
				offset += 2;
				int source = written - distance;
				if (source < 0)
				{
					return;
				}
				while ((count = count - 1) >= 0 && written < total)
				{
					// The copy runs byte by byte, so a source that overlaps the bytes being
					// written repeats a pattern.
					output[written++] = output[source++];
				}
			}
			else
			{
				output[written++] = input[offset++];
			}
		}
	}
}
