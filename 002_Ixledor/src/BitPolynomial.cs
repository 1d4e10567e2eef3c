/*
 * Stores a bit vector in 32-bit words and does XOR-based (carry-less) arithmetic on it. Values
 * come in from a non-negative BigNumber and go out through ToBitVector in the same big-endian byte
 * order. MultiplyMod returns a double-width product, and Reduce then folds it back below a given
 * bit count against a modulus made of that degree, a list of middle exponents and bit 0. XorInto,
 * ShiftLeftOne and Reduce change the instance in place. ShiftLeft, MultiplyMod and SpreadBits
 * return new instances, though MultiplyMod and SpreadBits may still grow this array first.
 */
using System;
using System.Text;

internal sealed class BitPolynomial : ICloneable
{
	/// <summary>
	/// Bits are stored least significant first, so bit b lives in words[b &gt;&gt; 5] at position b
	/// &amp; 31. The array may carry zero words on top, which is why most methods use UsedWordCount
	/// rather than Length.
	/// </summary>
	private int[] words;

	public BitPolynomial(int A_0)
	{
		this.words = new int[A_0];
	}

	private BitPolynomial(int[] A_0)
	{
		this.words = A_0;
	}

	/// <summary>
	/// Reads the number's bytes as a big-endian magnitude and keeps at least A_1 words. A negative
	/// input throws, and zero gives a single empty word.
	/// </summary>
	public BitPolynomial(BigNumber A_0, int A_1)
	{
		if (A_0.Sign() == -1)
		{
			throw new ArgumentException(StringLookup.Get(1249677214), StringLookup.Get(1249677123));
		}
		if (A_0.Sign() == 0)
		{
			this.words = new int[1];
			return;
		}
		byte[] bytes = A_0.ToByteArray();
		int num2;
		int num = (num2 = (bytes.Length + 3) / 4);
		this.words = new int[((num2 <= A_1) ? A_1 : num2)];
		// The leading bytes.Length % 4 bytes form the partial top word, then each group of four
		// fills the words downward. Example: bytes 01 02 03 04 05 give words[1] = 0x01 and
		// words[0] = 0x02030405.
		int num3 = bytes.Length % 4;
		int i = 0;
		if (i < num3)
		{
			int num5 = (int)bytes[i++];
			while (i < num3)
			{
				num5 = (num5 << 8 | (int)bytes[i++]);
			}
			int[] array = this.words;
			int num6 = num - 1;
			num = num6;
			array[num6] = num5;
		}
		while (num > 0)
		{
			int num7 = (int)bytes[i++];
			for (int j = 1; j < 4; j++)
			{
				num7 = (num7 << 8 | (int)bytes[i++]);
			}
			int[] array2 = this.words;
			int num6 = num - 1;
			num = num6;
			array2[num6] = num7;
		}
	}

	/// <summary>
	/// Returns the index of the highest set bit plus one, or 0 when nothing is set. The base is 32
	/// times the top word index plus one, then byte steps and single-bit steps add the top word's
	/// bit position. Example: word 1 holding 0x100 gives 33 + 8 = 41.
	/// </summary>
	public int BitLength()
	{
		int num = this.UsedWordCount();
		int result;
		if (num == 0)
		{
			result = 0;
		}
		else
		{
			int num2 = num - 1;
			uint num3 = (uint)this.words[num2];
			int i = (num2 << 5) + 1;
			if (num3 > 65535u)
			{
				if (num3 > 16777215u)
				{
					i += 24;
					num3 >>= 24;
				}
				else
				{
					i += 16;
					num3 >>= 16;
				}
			}
			else if (num3 > 255u)
			{
				i += 8;
				num3 >>= 8;
			}
			while (num3 > 1u)
			{
				i++;
				num3 >>= 1;
			}
			result = i;
		}
		return result;
	}

	public int WordCount()
	{
		return this.words.Length;
	}

	public object Clone()
	{
		return new BitPolynomial((int[])this.words.Clone());
	}

	/// <summary>
	/// XORs A_0, shifted up by A_1 whole words, into this, and grows the array when the shifted
	/// value reaches past its end.
	/// </summary>
	public void XorInto(BitPolynomial A_0, int A_1)
	{
		int num = A_0.UsedWordCount();
		int num2 = num + A_1;
		if (num2 > this.words.Length)
		{
			this.words = this.Resize(num2);
		}
		for (int i = 0; i < num; i++)
		{
			int[] array = this.words;
			int num3 = i + A_1;
			array[num3] ^= A_0.words[i];
		}
	}

	public override bool Equals(object A_0)
	{
		bool result;
		if (!(A_0 is BitPolynomial))
		{
			result = false;
		}
		else
		{
			BitPolynomial other = (BitPolynomial)A_0;
			// Only used words are compared, so values that differ only in trailing zero words are
			// equal. GetHashCode XORs the same words to stay consistent with this.
			int num = this.UsedWordCount();
			if (other.UsedWordCount() != num)
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < num; i++)
				{
					if (this.words[i] != other.words[i])
					{
						return false;
					}
				}
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// FlipBit, SetBit and GetBit never grow the array, so a bit index past the last word throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void FlipBit(int A_0)
	{
		int num = A_0 >> 5;
		int num2 = A_0 & 31;
		int num3 = 1 << num2;
		int[] array = this.words;
		int num4 = num;
		array[num4] ^= num3;
	}

	public override int GetHashCode()
	{
		int num = this.UsedWordCount();
		int num2 = 0;
		for (int i = 0; i < num; i++)
		{
			num2 ^= this.words[i];
		}
		return num2;
	}

	/// <summary>
	/// Counts words up to and including the highest nonzero one, or returns 0 for an empty or
	/// all-zero array. When words[0] is nonzero, the downward scan needs no bound check because it
	/// stops there at the latest.
	/// </summary>
	public int UsedWordCount()
	{
		int num = this.words.Length;
		if (num >= 1)
		{
			if (this.words[0] != 0)
			{
				do
				{
					num--;
				}
				while (this.words[num] == 0);
				return num + 1;
			}
			do
			{
				if (this.words[--num] != 0)
				{
					return num + 1;
				}
			}
			while (num > 0);
		}
		return 0;
	}

	/// <summary>
	/// Returns the unreduced carry-less product, reading this as A_1 bits. For each bit j, shifted
	/// holds A_0 &lt;&lt; j and is XORed in at word offset k wherever bit j of words[k] is set.
	/// Example: 0b11 times 0b101 gives 0b101 ^ 0b1010 = 0b1111.
	/// </summary>
	public BitPolynomial MultiplyMod(BitPolynomial A_0, int A_1)
	{
		int i = A_1 + 31 >> 5;
		if (this.words.Length < i)
		{
			this.words = this.Resize(i);
		}
		// Works on a copy with a spare word, so the shifts below leave A_0 untouched.
		BitPolynomial shifted = new BitPolynomial(A_0.Resize(A_0.WordCount() + 1));
		// Sized for 2 * A_1 bits, which holds the product of two A_1-bit values.
		BitPolynomial result = new BitPolynomial(A_1 + A_1 + 31 >> 5);
		int num = 1;
		for (int j = 0; j < 32; j++)
		{
			for (int k = 0; k < i; k++)
			{
				if ((this.words[k] & num) != 0)
				{
					result.XorInto(shifted, k);
				}
			}
			num <<= 1;
			shifted.ShiftLeftOne();
		}
		return result;
	}

	/// <summary>
	/// Clears bits 2*A_0 - 2 down to A_0. Each set bit i is replaced by bit i - A_0 and by bit e +
	/// i - A_0 for each e in A_1. Example: A_0 = 3 and A_1 = {1} turn bit 4 into bits 1 and 2.
	/// Going downward matters: new bits at or above A_0 sit below i, so a later pass clears them.
	/// The array must reach bit 2*A_0 - 2, as MultiplyMod's result does.
	/// </summary>
	public void Reduce(int A_0, int[] A_1)
	{
		for (int i = A_0 + A_0 - 2; i >= A_0; i--)
		{
			if (this.GetBit(i))
			{
				int i2 = i - A_0;
				this.FlipBit(i2);
				this.FlipBit(i);
				int j = A_1.Length;
				while (--j >= 0)
				{
					this.FlipBit(A_1[j] + i2);
				}
			}
		}
		this.words = this.Resize(A_0 + 31 >> 5);
	}

	/// <summary>
	/// Returns a new array of A_0 words holding the low words, truncated or zero-padded; this.words
	/// itself is not replaced here.
	/// </summary>
	private int[] Resize(int A_0)
	{
		int[] array = new int[A_0];
		int num = this.words.Length;
		int num2 = (num < A_0) ? num : A_0;
		Array.Copy(this.words, 0, array, 0, num2);
		return array;
	}

	public void SetBit(int A_0)
	{
		int num = A_0 >> 5;
		int num2 = A_0 & 31;
		int num3 = 1 << num2;
		int[] array = this.words;
		int num4 = num;
		array[num4] |= num3;
	}

	/// <summary>
	/// If the top used word has bit 31 set, one more word is used, and the array grows by one when
	/// it is full. Each word's old bit 31 is carried into bit 0 of the next word.
	/// </summary>
	public void ShiftLeftOne()
	{
		int num = this.UsedWordCount();
		if (0 != num)
		{
			if (this.words[num - 1] < 0)
			{
				num++;
				if (num > this.words.Length)
				{
					this.words = this.Resize(this.words.Length + 1);
				}
			}
			bool flag = false;
			for (int i = 0; i < num; i++)
			{
				uint num2 = (uint)this.words[i];
				bool flag2 = (int)num2 < 0;
				this.words[i] = (int)(num2 << 1);
				if (flag)
				{
					int[] array = this.words;
					int num3 = i;
					array[num3] |= 1;
				}
				flag = flag2;
			}
		}
	}

	/// <summary>
	/// Returns this same instance when it is empty or A_0 is 0; otherwise it returns a new instance
	/// one word longer, and shifts above 31 throw. Example: word 0x80000001 shifted by 1 gives
	/// 0x00000002 and 0x00000001.
	/// </summary>
	public BitPolynomial ShiftLeft(int A_0)
	{
		BitPolynomial result;
		if (0 == this.UsedWordCount())
		{
			result = this;
		}
		else if (0 == A_0)
		{
			result = this;
		}
		else if (A_0 > 31)
		{
			throw new ArgumentException(StringLookup.Get(1249677132) + A_0 + StringLookup.Get(1249677105), StringLookup.Get(1249677073));
		}
		else
		{
			int[] array = new int[this.UsedWordCount() + 1];
			int num = 32 - A_0;
			array[0] = this.words[0] << A_0;
			for (int i = 1; i < this.UsedWordCount(); i++)
			{
				array[i] = (this.words[i] << A_0 | (int)((uint)this.words[i - 1] >> num));
			}
			array[this.UsedWordCount()] = (int)((uint)this.words[this.UsedWordCount() - 1] >> num);
			result = new BitPolynomial(array);
		}
		return result;
	}

	/// <summary>
	/// Uses the first num words, where num covers A_0 bits, and yields 2 * num words. The low 16
	/// bits of words[i] fill word 2i and the high 16 bits fill word 2i + 1.
	/// </summary>
	public BitPolynomial SpreadBits(int A_0)
	{
		int[] array = new int[]
		{
			0,
			1,
			4,
			5,
			16,
			17,
			20,
			21,
			64,
			65,
			68,
			69,
			80,
			81,
			84,
			85
		};
		int num = A_0 + 31 >> 5;
		if (this.words.Length < num)
		{
			this.words = this.Resize(num);
		}
		BitPolynomial result = new BitPolynomial(num + num);
		for (int i = 0; i < num; i++)
		{
			// Each 4-bit nibble is replaced by its table entry placed in byte 3, and the right
			// shift by 8 on each step leaves nibble j in byte j.
			int num2 = 0;
			for (int j = 0; j < 4; j++)
			{
				num2 = (int)((uint)num2 >> 8);
				int num3 = this.words[i] >> j * 4 & 15;
				int num4 = array[num3] << 24;
				num2 |= num4;
			}
			result.words[i + i] = num2;
			num2 = 0;
			uint num5 = (uint)this.words[i] >> 16;
			for (int k = 0; k < 4; k++)
			{
				num2 = (int)((uint)num2 >> 8);
				int num3 = (int)(num5 >> k * 4 & 15u);
				int num6 = array[num3] << 24;
				num2 |= num6;
			}
			result.words[i + i + 1] = num2;
		}
		return result;
	}

	public bool GetBit(int A_0)
	{
		int num = A_0 >> 5;
		int num2 = A_0 & 31;
		int num3 = 1 << num2;
		return (this.words[num] & num3) != 0;
	}

	/// <summary>
	/// Writes big-endian bytes in the same order the BigNumber constructor reads, dropping only the
	/// top word's leading zero bytes. Example: words 0x02030405 and 0x00000001 give bytes 01 02 03
	/// 04 05.
	/// </summary>
	public BigNumber ToBitVector()
	{
		int num = this.UsedWordCount();
		BigNumber result;
		if (0 == num)
		{
			result = BigNumber.Zero;
		}
		else
		{
			int num2 = this.words[--num];
			byte[] array = new byte[4];
			int num4;
			int num3 = num4 = 0;
			for (int i = 3; i >= 0; i--)
			{
				byte b = (byte)(num2 >> 8 * i);
				if (num3 != 0 || 0 != b)
				{
					num3 = 1;
					array[num4++] = b;
				}
			}
			byte[] array2 = new byte[4 * num + num4];
			for (int j = 0; j < num4; j++)
			{
				array2[j] = array[j];
			}
			for (int k = num - 1; k >= 0; k--)
			{
				for (int i = 3; i >= 0; i--)
				{
					array2[num4++] = (byte)(this.words[k] >> 8 * i);
				}
			}
			result = new BigNumber(1, array2);
		}
		return result;
	}

	/// <summary>
	/// Writes binary text from the top word down. The top word is unpadded, and each lower word is
	/// left-padded to at least 8 characters with the same lookup string returned for an empty
	/// value.
	/// </summary>
	public override string ToString()
	{
		int num = this.UsedWordCount();
		string result;
		if (num == 0)
		{
			result = StringLookup.Get(1249652792);
		}
		else
		{
			StringBuilder stringBuilder = new StringBuilder(Convert.ToString(this.words[num - 1], 2));
			for (int i = num - 2; i >= 0; i--)
			{
				string str = Convert.ToString(this.words[i], 2);
				int j;
				for (j = str.Length; j < 8; j++)
				{
					str = StringLookup.Get(1249652792) + str;
				}
				stringBuilder.Append(str);
			}
			result = stringBuilder.ToString();
		}
		return result;
	}
}
