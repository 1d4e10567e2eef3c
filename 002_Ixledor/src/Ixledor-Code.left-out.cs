using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ixledor;
using Ixledor.UiElements;
using log4net;

internal sealed class ULongValue : CopyableValue
{
	private ulong storedValue;

	public ULongValue()
	{
	}

	public ulong UnsignedValue()
	{
		return storedValue;
	}

	public void UnsignedValue(ulong newValue)
	{
		storedValue = newValue;
	}

	public override object Value
	{
		get
		{
			return UnsignedValue();
		}
		set
		{
			// Casts run unchecked, so negative inputs wrap. For example, (short)-1 becomes
			// 18446744073709551615.
			if (value is short)
			{
				UnsignedValue((ulong)(short)value);
			}
			else if (value is int)
			{
				UnsignedValue((ulong)(int)value);
			}
			else if (value is long)
			{
				UnsignedValue((ulong)(long)value);
			}
			else if (value is float)
			{
				UnsignedValue((ulong)(float)value);
			}
			else if (value is double)
			{
				UnsignedValue((ulong)(double)value);
			}
			else
			{
				// Convert.ToUInt64 throws OverflowException for negative values and returns 0 for
				// null.
				UnsignedValue(Convert.ToUInt64(value));
			}
		}
	}

	public override CopyableValue Clone()
	{
		ULongValue copy = new ULongValue();
		copy.UnsignedValue(storedValue);
		copy.Tag(Tag());
		return copy;
	}

	public override ValueKind Kind
	{
		get
		{
			return ValueKind.UInt64;
		}
	}

	public override CopyableValue CopyFrom(CopyableValue source)
	{
		// The tag is copied before the kind is checked, so an unsupported kind throws after the
		// tag has already changed.
		Tag(source.Tag());
		switch (source.Kind)
		{
		case ValueKind.Char:
			UnsignedValue((ulong)Convert.ToByte(((LicenseBase)source).GetValue()));
			break;
		case ValueKind.Int32:
			UnsignedValue((ulong)((Int64Value)source).GetValue());
			break;
		case ValueKind.Int16:
			UnsignedValue((ulong)((ShortValue)source).Value());
			break;
		case ValueKind.Double:
			UnsignedValue((ulong)((DoubleValue)source).GetValue());
			break;
		case ValueKind.SByte:
			UnsignedValue((ulong)((VariantSByte)source).GetValue());
			break;
		case ValueKind.Single:
			UnsignedValue((ulong)((DoubleValue2)source).GetValue());
			break;
		case ValueKind.UInt16:
			UnsignedValue((ulong)((Int16Value)source).GetValue());
			break;
		case ValueKind.Int64:
			UnsignedValue((ulong)((LongTag)source).GetValue());
			break;
		case ValueKind.UInt64:
			UnsignedValue(((ULongValue)source).UnsignedValue());
			break;
		case ValueKind.Enum:
			UnsignedValue(Convert.ToUInt64(((EnumValueHolder)source).GetValue()));
			break;
		case ValueKind.DateTime:
			UnsignedValue(Convert.ToUInt64(((DateTimeValue)source).GetValue()));
			break;
		case ValueKind.IntPtr:
			UnsignedValue((ulong)((PointerValue)source).GetValue().ToInt64());
			break;
		case ValueKind.UIntPtr:
			UnsignedValue((ulong)((NativeIntTag)source).GetValue().ToUInt64());
			break;
		case ValueKind.Boolean:
			UnsignedValue((ulong)((BooleanValue)source).GetValue());
			break;
		case ValueKind.Byte:
			UnsignedValue((ulong)((EmptyValue)source).GetValue());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}

internal sealed class PayloadContentBuilder : SerializableKey
{
	private readonly DualKeyedBase key;

	private readonly ObjectIdentifier algorithm;

	private readonly byte[] payload;

	public PayloadContentBuilder(DualKeyedBase key, byte[] payload)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(1249688032));
		}
		this.key = key;
		// The payload is copied, so later changes to the caller's array do not reach the encoded
		// output.
		this.payload = ByteArrayUtil.Clone(payload);
		if (key is GenericTypeReference)
		{
			algorithm = AlgorithmIds.GenericKeyAlgorithm;
		}
		else
		{
			if (!(key is DsaKeySource))
			{
				throw new ArgumentException(StringLookup.GetString(1249688047));
			}
			algorithm = AlgorithmIds.DsaAlgorithm;
		}
	}

	public override ComparableNode GetItem()
	{
		ServiceCollection items = new ServiceCollection(new SerializableKey[0]);
		// The constructor only ever sets one of these two ids, so both key parts are always
		// written. The order is primary, then secondary, then the optional payload.
		if (algorithm.Equals(AlgorithmIds.GenericKeyAlgorithm) || algorithm.Equals(AlgorithmIds.DsaAlgorithm))
		{
			items.AddRange(new SerializableKey[] { new ListExpression(key.GetPrimary()).GetItem() });
			items.AddRange(new SerializableKey[] { new ListExpression(key.GetSecondary()).GetItem() });
		}
		if (payload != null)
		{
			items.AddRange(new SerializableKey[] { new OctetStringNode(payload) });
		}
		return new TagList(items);
	}
}

internal sealed class EmbeddedResources
{
	private static BackingStore sharedStore;

	[ThreadStatic]
	private static Stream resourceStream;

	/// <summary>
	/// The lock makes every caller share one store, each wrapped in a new ThreadSafeWrapper.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public static ThreadSafeWrapper GetSharedInstance()
	{
		if (sharedStore != null)
		{
			return new ThreadSafeWrapper(sharedStore);
		}
		sharedStore = new BackingStore();
		return new ThreadSafeWrapper(sharedStore);
	}

	/// <summary>
	/// The stream is per thread because the field is ThreadStatic. If the resource is missing it
	/// stays null and lookup is retried on the next call.
	/// </summary>
	public static Stream GetResourceStream()
	{
		if (resourceStream != null)
		{
			return resourceStream;
		}
		resourceStream = typeof(EmbeddedResources).Assembly.GetManifestResourceStream("979060f722a24c90ae7dfcab348b9581");
		return resourceStream;
	}
}

internal abstract class UnsetValue : CopyableValue
{
	protected UnsetValue()
	{
	}

	/// <summary>
	/// Reading or setting Value always throws, so callers must check IsUnset first.
	/// </summary>
	public override object Value
	{
		get
		{
			throw new InvalidOperationException();
		}
		set
		{
			throw new InvalidOperationException();
		}
	}

	public override bool IsUnset
	{
		get
		{
			return true;
		}
	}
}

internal sealed class Sha1Hasher : HashAlgorithmBase
{
	private int h1;

	private int h2;

	private int h3;

	private int h4;

	private int h5;

	private int wordOffset;

	private readonly int[] words = new int[80];

	public Sha1Hasher()
	{
		Reset();
	}

	/// <summary>
	/// Needs 20 bytes from offset in output. The state is reset afterwards, so the instance can
	/// hash a new message.
	/// </summary>
	public override int FinishHash(byte[] output, int offset)
	{
		Finish();
		UnpackWord(h1, output, offset);
		UnpackWord(h2, output, offset + 4);
		UnpackWord(h3, output, offset + 8);
		UnpackWord(h4, output, offset + 12);
		UnpackWord(h5, output, offset + 16);
		Reset();
		return 20;
	}

	private static int Choose(int x, int y, int z)
	{
		return (x & y) | (~x & z);
	}

	private static int Majority(int x, int y, int z)
	{
		return (x & y) | (x & z) | (y & z);
	}

	public override int GetHashSize()
	{
		return 20;
	}

	private static int Parity(int x, int y, int z)
	{
		return x ^ y ^ z;
	}

	internal override void ProcessBlock()
	{
		// Expands the 16 input words to 80, each rotated left by 1.
		for (int i = 16; i < 80; i++)
		{
			int t = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
			words[i] = t << 1 | (int)((uint)t >> 31);
		}
		int A = h1;
		int B = h2;
		int C = h3;
		int D = h4;
		int E = h5;
		int idx = 0;
		// Each loop runs five steps four times, giving 20 steps per round and 80 in all, so idx
		// ends at 80. (x << 30 | x >>> 2) is a rotate left by 30.
		for (int j = 0; j < 4; j++)
		{
			E += ((A << 5) | (int)((uint)A >> 27)) + Choose(B, C, D) + words[idx++] + 1518500249;
			B = (B << 30) | (int)((uint)B >> 2);
			D += ((E << 5) | (int)((uint)E >> 27)) + Choose(A, B, C) + words[idx++] + 1518500249;
			A = (A << 30) | (int)((uint)A >> 2);
			C += ((D << 5) | (int)((uint)D >> 27)) + Choose(E, A, B) + words[idx++] + 1518500249;
			E = (E << 30) | (int)((uint)E >> 2);
			B += ((C << 5) | (int)((uint)C >> 27)) + Choose(D, E, A) + words[idx++] + 1518500249;
			D = (D << 30) | (int)((uint)D >> 2);
			A += ((B << 5) | (int)((uint)B >> 27)) + Choose(C, D, E) + words[idx++] + 1518500249;
			C = (C << 30) | (int)((uint)C >> 2);
		}
		for (int k = 0; k < 4; k++)
		{
			E += ((A << 5) | (int)((uint)A >> 27)) + Parity(B, C, D) + words[idx++] + 1859775393;
			B = (B << 30) | (int)((uint)B >> 2);
			D += ((E << 5) | (int)((uint)E >> 27)) + Parity(A, B, C) + words[idx++] + 1859775393;
			A = (A << 30) | (int)((uint)A >> 2);
			C += ((D << 5) | (int)((uint)D >> 27)) + Parity(E, A, B) + words[idx++] + 1859775393;
			E = (E << 30) | (int)((uint)E >> 2);
			B += ((C << 5) | (int)((uint)C >> 27)) + Parity(D, E, A) + words[idx++] + 1859775393;
			D = (D << 30) | (int)((uint)D >> 2);
			A += ((B << 5) | (int)((uint)B >> 27)) + Parity(C, D, E) + words[idx++] + 1859775393;
			C = (C << 30) | (int)((uint)C >> 2);
		}
		for (int l = 0; l < 4; l++)
		{
			E += ((A << 5) | (int)((uint)A >> 27)) + Majority(B, C, D) + words[idx++] + -1894007588;
			B = (B << 30) | (int)((uint)B >> 2);
			D += ((E << 5) | (int)((uint)E >> 27)) + Majority(A, B, C) + words[idx++] + -1894007588;
			A = (A << 30) | (int)((uint)A >> 2);
			C += ((D << 5) | (int)((uint)D >> 27)) + Majority(E, A, B) + words[idx++] + -1894007588;
			E = (E << 30) | (int)((uint)E >> 2);
			B += ((C << 5) | (int)((uint)C >> 27)) + Majority(D, E, A) + words[idx++] + -1894007588;
			D = (D << 30) | (int)((uint)D >> 2);
			A += ((B << 5) | (int)((uint)B >> 27)) + Majority(C, D, E) + words[idx++] + -1894007588;
			C = (C << 30) | (int)((uint)C >> 2);
		}
		for (int m = 0; m <= 3; m++)
		{
			E += ((A << 5) | (int)((uint)A >> 27)) + Parity(B, C, D) + words[idx++] + -899497514;
			B = (B << 30) | (int)((uint)B >> 2);
			D += ((E << 5) | (int)((uint)E >> 27)) + Parity(A, B, C) + words[idx++] + -899497514;
			A = (A << 30) | (int)((uint)A >> 2);
			C += ((D << 5) | (int)((uint)D >> 27)) + Parity(E, A, B) + words[idx++] + -899497514;
			E = (E << 30) | (int)((uint)E >> 2);
			B += ((C << 5) | (int)((uint)C >> 27)) + Parity(D, E, A) + words[idx++] + -899497514;
			D = (D << 30) | (int)((uint)D >> 2);
			A += ((B << 5) | (int)((uint)B >> 27)) + Parity(C, D, E) + words[idx++] + -899497514;
			C = (C << 30) | (int)((uint)C >> 2);
		}
		h1 += A;
		h2 += B;
		h3 += C;
		h4 += D;
		h5 += E;
		// Words 0..15 are cleared so a final partial block is zero-padded before AppendLength
		// writes into it.
		wordOffset = 0;
		for (int n = 0; n < 16; n++)
		{
			words[n] = 0;
		}
	}

	internal override void AppendLength(long bitLength)
	{
		// Words 14 and 15 hold the length. If data already occupies word 15, the current block is
		// processed first and the length goes into the next, zeroed block.
		if (wordOffset > 14)
		{
			ProcessBlock();
		}
		words[14] = (int)unchecked(bitLength >> 32);
		words[15] = (int)(bitLength & 0xFFFFFFFFu);
	}

	internal override void AppendWord(byte[] input, int offset)
	{
		words[wordOffset++] = ((input[offset] & 0xFF) << 24) | ((input[offset + 1] & 0xFF) << 16) | ((input[offset + 2] & 0xFF) << 8) | (input[offset + 3] & 0xFF);
		if (wordOffset == 16)
		{
			ProcessBlock();
		}
	}

	public override void Reset()
	{
		base.Reset();
		h1 = 1732584193;
		h2 = -271733879;
		h3 = -1732584194;
		h4 = 271733878;
		h5 = -1009589776;
		wordOffset = 0;
		for (int i = 0; i != words.Length; i++)
		{
			words[i] = 0;
		}
	}

	/// <summary>
	/// Big-endian. For example, 0x01020304 is written as 01 02 03 04.
	/// </summary>
	private static void UnpackWord(int word, byte[] output, int offset)
	{
		unchecked
		{
			output[offset++] = (byte)((uint)word >> 24);
			output[offset++] = (byte)((uint)word >> 16);
			output[offset++] = (byte)((uint)word >> 8);
			output[offset++] = (byte)word;
		}
	}
}

internal sealed class ContextBinding : ContextNodeBase
{
	private readonly EndpointKey key;

	/// <summary>
	/// The base name comes from key.GetScope(), so a null key throws before this constructor body
	/// runs.
	/// </summary>
	public ContextBinding(EndpointKey key, ContextInfo context)
		: base(context, key.GetScope().GetName())
	{
		this.key = key;
	}

	public EndpointKey GetContext()
	{
		return key;
	}
}
