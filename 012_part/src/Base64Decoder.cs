using System;
using System.IO;

internal static class Base64Decoder {
	/// <summary>
	/// These are the powers 85^4 down to 85^0, weighting each character of a five-character group.
	/// </summary>
	private static readonly uint[] ca = new uint[] {
		52200625u,
		614125u,
		7225u,
		85u,
		1u
	};

	/// <summary>
	/// Despite its name, this decodes base-85 text ('!' to 'u'). Every five characters yield four
	/// big-endian bytes.
	/// </summary>
	public static byte[] Decode(string cc) {
		if (cc == null) throw new Exception();
		// Doesn't lend itself well to a streaming implementation; just use the buffered one.
		using (var cb = new System.IO.MemoryStream(cc.Length * 4 / 5)) {
			int cg = 0;
			uint cd = 0;
			// Stream implementation directly on the char data, avoiding allocation of a throwaway string.
			int ce, ch;
			string charEncodingProxy;
			for (ce = 0, charEncodingProxy = cc; ce < charEncodingProxy.Length; ce++) {
				char c = charEncodingProxy[ce];
				// A 'z' at a group boundary stands for four zero bytes, since cd is always 0
				// there. Anywhere else it is rejected as out of range.
				if (c == 'z' && cg == 0) { WriteTrueAscii85Int32(cb, cd, 0); continue; }
				if (c < '!' || c > 'u') throw new Exception();
				// checked makes a group above uint.MaxValue throw OverflowException instead of
				// wrapping.
				cd = checked(cd + (uint)(ca[cg] * (c - '!')));
				if (++cg == 5) {
					WriteTrueAscii85Int32(cb, cd, 0);
					cg = 0; cd = 0;
				}
			}
			// A single leftover character cannot encode a byte.
			if (cg == 1) throw new Exception();
			// Missing characters are padded with 'u' (84) and only the real bytes are kept. For
			// example, 3 leftover characters give 2 bytes.
			if (cg > 1) { for (ch = cg; ch < 5; ch++) cd = checked(cd + (84*ca[ch])); WriteTrueAscii85Int32(cb, cd, 5 - cg); }
			return cb.ToArray();
		}
	}
	
	/// <summary>
	/// bytesToSkip trims from the end: 3 writes only the top byte, and 0 writes all four.
	/// </summary>
	private static void WriteTrueAscii85Int32(System.IO.Stream stream, uint value, int bytesToSkip) {
	    stream.WriteByte((byte)(value >> 24));
	    if (bytesToSkip == 3) return;
	    stream.WriteByte((byte)((value >> 16) & 0xFF));
	    if (bytesToSkip == 2) return;
	    stream.WriteByte((byte)((value >> 8) & 0xFF));
	    if (bytesToSkip == 1) return;
	    stream.WriteByte((byte)(value & 0xFF));
	}
}
