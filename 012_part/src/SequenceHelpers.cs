using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

internal static partial class SequenceHelpers
{
	
	[DllImport("kernel32.dll", EntryPoint = "MoveFileEx")]
	private static extern bool MoveFileEx(string existingFileName, string newFileName, int flags);
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool IsTrustedCaller() {
		if (!IsCalledFromOwnAssembly()) return false;
		return true;
	}
	
	/// <summary>
	/// Frame 3 is the caller of IsTrustedCaller's caller. NoInlining on both helpers keeps that
	/// frame count fixed.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool IsCalledFromOwnAssembly() {
		var st = new StackTrace();
		StackFrame sf = st.GetFrame(3);
		MethodBase method = sf == null ? null : sf.GetMethod();
		Type callingType = method == null ? null : method.DeclaringType;
		// A declaring type of RuntimeMethodHandle means the call came through reflection, which is
		// refused.
		if (callingType == typeof(System.RuntimeMethodHandle)) return false;
		if(callingType == null) return false;
		if(callingType.Assembly != typeof(SequenceHelpers).Assembly) return false;
		return true;
	}
	
	internal static void HookAssemblyResolve() {
		AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
	}
	
	private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
		return ResolveAssembly(args.Name);
	}

	
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static Assembly ResolveAssembly(string requestedName) {
		// The name is upper-cased first, so lookup keys do not depend on the requested casing.
		var nameParts = new AssemblyNameParts(requestedName.ToUpperInvariant());
		Generators.GeneratorItem item = null;
		bool found = false;
		if (item == null && !found) {
			string fullName = nameParts.pu(false);
			// The key is the Base64 of the UTF-8 name, and only the first matching item is used.
			string lookupKey = Convert.ToBase64String(Encoding.UTF8.GetBytes(fullName));
			foreach (Generators.GeneratorItem candidate in Generators.qa(lookupKey))
			{
				item = candidate;
				break;
			}
		}

		if (item == null)
		{
			return null;
		}

		Assembly Assembly;
		// The lock serialises concurrent resolves, so each assembly is loaded at most once per
		// AppDomain.
		var validAssemblies = AssemblyCache.Cache; lock (validAssemblies)
		{
			if (!validAssemblies.TryGetValue(item.AssemblyName, out Assembly))
			{
				var bytes = Generators.qa(item);
				if (bytes == null)
				{
					return null;
				}
				bool loadFromFile = item.RequiresLoadFrom;
				if (!loadFromFile) {
					try {
						Assembly = Assembly.Load(bytes);
					}
					catch (System.IO.FileLoadException) {
						loadFromFile = true;
					}
					catch (System.BadImageFormatException) {
						loadFromFile = true;
					}
				}
				// Reached when the item demands it, or when loading from bytes threw
				// FileLoadException or BadImageFormatException. The returned path is then loaded
				// from disk.
				if (loadFromFile) {
					try {
						string path = Generators.qa(item, true, bytes);
						Assembly = Assembly.LoadFrom(path);
					}
					catch
					{
					}
				}
				// The result is cached even when it is null, so a failed load is not retried for
				// this name.
				validAssemblies.Add(item.AssemblyName, Assembly);
			}
		}
		return Assembly;
	}

	/// <summary>
	/// Bytes are shuffled rather than in plain little-endian order. {1,2,3,4} reads as 0x02040301.
	/// </summary>
	private static int ReadMagic(byte[] data, int offset) {
		return data[offset] | (data[offset + 1] << 24) | (data[offset + 2] << 8) | (data[offset + 3] << 16);
	}

	/// <summary>
	/// Uses a different order from ReadMagic. {1,2,3,4} reads as 0x03010402.
	/// </summary>
	private static int ReadLength(byte[] data, int offset) {
		return (data[offset] << 16) | data[offset + 1] | (data[offset + 2] << 24) | (data[offset + 3] << 8);
	}

	private static byte[] Decompress(byte[] data) {
		var magic = ReadMagic(data, 0);
		// Header layout is four magic bytes, then four length bytes, then raw deflate data from
		// offset 8.
		if (magic != -1686991929) throw new Exception();
		var size = ReadLength(data, 4);
		Stream stream = new MemoryStream(data, writable: false);
		stream.Position = 8;
		stream = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Decompress);
		data = new byte[size];
		// A single read must return the full declared size, otherwise this throws.
		var read = stream.Read(data, 0, size);
		if (read != size) throw new Exception();
		return data;
	}
	/// <summary>
	/// Works in place: the same array is modified and returned.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static byte[] Decrypt(byte[] data) {
        var keyText = StringTable.DecodeString(2140608772);
        var key = Convert.FromBase64String(keyText);
        TickSource.axw(key);
        var rc4 = new Rc4Cipher(key);
        int length = data.Length;
        byte counter = 0, keyByte = 121;
        byte[] mixKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        // A new keystream byte is taken at index 0, 32, 64 and so on, so each covers 32 data
        // bytes.
        for (int index = 0; index != length; index++) {
            if (counter == 0) {
            	keyByte = rc4.pz();
            }
            counter++;
            if (counter == 32) counter = 0;
            data[index] ^= (byte)(keyByte ^ mixKey[(index >> 2) & 3] ^ mixKey[counter & 3]);
        }
		return data;
	}

	private partial struct AssemblyNameParts
	{
		public System.Version Version;
		public bool HasVersion;
		public string Name;
		public string Culture;
		public bool HasCulture;
		public string PublicKeyToken;
		public bool HasPublicKeyToken;
		/// <summary>
		/// Each comma part is matched against known prefixes, ignoring case. Any other part becomes
		/// Name, so the last unmatched one wins. A malformed version throws.
		/// </summary>
		public AssemblyNameParts(string fullName)
		{
			this = default(AssemblyNameParts);
			Version = new System.Version();
			Name = String.Empty;
			foreach (var part in fullName.Split(','))
			{
				var trimmed = part.Trim();
				if (trimmed.StartsWith(StringTable.DecodeString(2140608301), StringComparison.OrdinalIgnoreCase)) {
					Version = new System.Version(trimmed.Substring(StringTable.DecodeString(2140608301).Length));
					HasVersion = true;
				}
				else if (trimmed.StartsWith(StringTable.DecodeString(2140608466), StringComparison.OrdinalIgnoreCase)) {
					Culture = trimmed.Substring(StringTable.DecodeString(2140608466).Length);
					// One particular value clears Culture to null, while HasCulture still records
					// that the part was present.
					if (Culture.Equals(StringTable.DecodeString(2140608451), StringComparison.OrdinalIgnoreCase))
						Culture = null;
					HasCulture = true;
				}
				else if (trimmed.StartsWith(StringTable.DecodeString(2140608497), StringComparison.OrdinalIgnoreCase)) {
					PublicKeyToken = trimmed.Substring(StringTable.DecodeString(2140608497).Length);
					if (PublicKeyToken.Equals(StringTable.DecodeString(2140615908), StringComparison.OrdinalIgnoreCase))
						PublicKeyToken = null;
					HasPublicKeyToken = true;
				}
				else 
					Name = trimmed;
			}
		}
	}
	private static class AssemblyCache {
		internal static readonly Dictionary<string, Assembly> Cache = new Dictionary<string, Assembly>(StringComparer.Ordinal);
	}

	private sealed partial class Rc4Cipher {
		private int i;
		private int j;
		private byte[] s = new byte[256];
		/// <summary>
		/// This is RC4-style key scheduling. An empty key throws DivideByZeroException at i %
		/// keyLength.
		/// </summary>
		public Rc4Cipher(byte[] key) {
			int keyLength = key.Length;

			// initialize non-linear mapping
			i = 0;
			while (i < 256) {
				s[i] = (byte)i;
				++i;
			}

			// pre-spin to build the state calculated from the key
			j = i = 0;
			while (i < 256) {
				j = (j + key[i % keyLength] + s[i]) & 255;
				pz(i, j);
				i++;
			}
		}
	}
	
	private static partial class Generators {
		internal sealed class GeneratorItem {
			public string FileName;
			string location;
			public string AssemblyName;
			public bool IsCompressed;
			public bool IsEmbedded;
			public bool RequiresLoadFrom;
			public bool IsSatellite;
			public bool IsNeutral;
			public string ResourceCulture;
			string checksum;
		}
	}
}
