using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

/// <summary>
/// A growable in-memory byte buffer with a read/write position, much like MemoryStream.
/// </summary>
internal sealed class ByteStream : IDisposable
{

	/// <summary>
	/// Initializes a new, empty and resizeable instance.
	/// </summary>
	public ByteStream ()
		: this (0)
	{
	}

	/// <summary>
	/// Initializes a new resizeable instance with the specified capacity.
	/// </summary>
	public ByteStream (int capacity)
	{
		if (capacity < 0)
		{
			throw new ArgumentOutOfRangeException ("capacity", "capacity cannot be negative");
		}
		m_array = new byte [capacity];
		m_capacity = capacity;
		m_expandable = true;
		m_writable = true;
		m_exposable = true;
		m_origin = 0;
		m_isOpen = true;
	}

	/// <summary>
	/// Initializes a new instance around an existing byte array.
	/// </summary>
	public ByteStream (byte [] array)
		: this (array, true)
	{
	}

	/// <summary>
	/// Initializes a new instance around an existing byte array and sets whether it is writable.
	/// </summary>
	public ByteStream (byte [] array, bool writable)
	{
		if (array == null)
		{
			throw new ArgumentNullException ("array", "array cannot be null");
		}
		// Keeps the caller's array itself, so writes change it. The buffer is not expandable, so
		// capacity stays at array.Length, and GetBuffer is refused.
		m_array = array;
		m_length = m_capacity = array.Length;
		m_writable = writable;
		m_expandable = false;
		m_origin = 0;
		m_isOpen = true;
	}

	/// <summary>
	/// Initializes a new, non-resizeable instance over a segment of an existing byte array.
	/// </summary>
	public ByteStream (byte [] array, int index, int length)
		: this (array, index, length, true, false)
	{
	}

	/// <summary>
	/// Initializes a new, non-resizeable instance over a segment of an existing byte array.
	/// </summary>
	public ByteStream (byte [] array, int index, int length, bool writable)
		: this (array, index, length, writable, false)
	{
	}

	/// <summary>
	/// Initializes a new, non-resizeable instance over a segment of an existing byte array.
	/// </summary>
	public ByteStream (byte [] array, int index, int length, bool writable, bool exposable)
	{
		if (array == null)
		{
			throw new ArgumentNullException ("array", "array cannot be null");
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException ("index", "index array cannot be negative");
		}
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException ("length", "length array cannot be negative");
		}
		// Written as a subtraction so that index + length cannot overflow int.
		if (array.Length - index < length)
		{
			throw new ArgumentException ("invalid offset count");
		}
		m_array = array;
		// With index 4 and length 10, origin and position are 4, length and capacity are 14, and
		// GetLength returns 10.
		m_origin = m_position = index;
		m_length = m_capacity = index + length;
		m_writable = writable;
		m_exposable = exposable;
		m_expandable = false;
		m_isOpen = true;
	}

	#region Properties

	public bool IsOpen ()
	{
		return m_isOpen;
	}

	public bool IsAccessible ()
	{
		return m_isOpen;
	}

	public bool IsWritable ()
	{
		return m_writable;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Closes the stream.
	/// </summary>
	public void Close ()
	{
		Dispose2 (true);
		System.GC.SuppressFinalize (this);
	}

	public void Dispose ()
	{
		Close ();
	}

	/// <summary>
	/// Only flips flags, and only on the first call; the array is kept. With false, only m_disposed
	/// is set.
	/// </summary>
	protected void Dispose2 (bool finalize)
	{
		if (!m_disposed)
		{
			if (finalize)
			{
				m_isOpen = false;
				m_writable = false;
				m_expandable = false;
			}
			m_disposed = true;
		}
	}

	/// <summary>
	/// Expands the capacity of the byte array if necessary.
	/// </summary>
	/// <param name="value">The capacity which is expected to be available.</param>
	/// <returns>True if the stream was expanded.</returns>
	private bool EnsureCapacity (int value)
	{
		// Grows to at least 256 and at least twice the old capacity. Capacity 0 needing 10 gives
		// 256; capacity 300 needing 301 gives 600. It returns true only when a new, zero-filled
		// array was allocated. Otherwise SetCapacity throws if the buffer is not expandable.
		if (value < 0)
		{
			throw new IOException ("Value cannot be negative");
		}
		if (value > m_capacity)
		{
			int newCapacity = value;
			if (newCapacity < 256)
			{
				newCapacity = 256;
			}
			if (newCapacity < m_capacity * 2)
			{
				newCapacity = m_capacity * 2;
			}
			SetCapacity (newCapacity);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Does nothing.
	/// </summary>
	public void Flush ()
	{
	}

	/// <summary>
	/// Returns the underlying array if the stream allows it to be exposed.
	/// </summary>
	public byte [] GetBuffer ()
	{
		if (!m_exposable)
		{
			throw new UnauthorizedAccessException ("Access to the underlying memory array is denied");
		}
		return m_array;
	}

	/// <summary>
	/// Unlike GetBuffer, this ignores m_exposable.
	/// </summary>
	internal byte [] RawBuffer ()
	{
		return m_array;
	}

	internal void GetSegment (out int originRef, out int lengthRef)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		originRef = m_origin;
		lengthRef = m_length;
	}

	internal int GetPosition ()
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		return m_position;
	}

	/// <summary>
	/// Little-endian: bytes 01 02 00 00 read as 513. Position moves before the bounds check; on a
	/// short read it is left at the end and an exception is thrown.
	/// </summary>
	internal int ReadInt32 ()
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		int newPos;
		m_position = newPos = m_position + 4;
		if (newPos > m_length)
		{
			m_position = m_length;
			throw new Exception ("EndOfStream");
		}

		return m_array [newPos - 4] |
			(m_array [newPos - 3] << 8) |
			(m_array [newPos - 2] << 16) |
			(m_array [newPos - 1] << 24);
	}

	/// <summary>
	/// Skips up to count bytes without copying and returns how many were skipped. It returns 0 when
	/// position is at or past length.
	/// </summary>
	internal int AdvanceRead (int count)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		int n = m_length - m_position;
		if (n > count)
		{
			n = count;
		}
		if (n < 0)
		{
			n = 0;
		}
		m_position += n;
		return n;
	}

	/// <summary>
	/// Returns the capacity counted from the origin.
	/// </summary>
	public int GetAvailable ()
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		return m_capacity - m_origin;
	}

	/// <summary>
	/// Resizes the underlying byte array.
	/// The capacity cannot be made smaller than the length.
	/// </summary>
	public void SetCapacity (int length)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		if (length != m_capacity)
		{
			if (!m_expandable)
			{
				throw new Exception ("Memory cannot be expanded");
			}

			if (length < m_length)
			{
				throw new ArgumentOutOfRangeException ("value", "New capacity cannot be smaller than length");
			}

			// Copies bytes 0..m_length, including any before the origin. A capacity of 0 leaves
			// m_array null.
			if (length > 0)
			{
				byte[] array = new byte[length];
				if (m_length > 0)
				{
					Buffer.BlockCopy (m_array, 0, array, 0, m_length);
				}
				m_array = array;
			}
			else
			{
				m_array = null;
			}
			m_capacity = length;
		}
	}

	/// <summary>
	/// Returns the length of the data counted from the origin.
	/// </summary>
	public long GetLength ()
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		return m_length - m_origin;
	}

	/// <summary>
	/// Returns the position counted from the origin.
	/// </summary>
	public long GetOffset ()
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		return m_position - m_origin;
	}

	/// <summary>
	/// Sets the position, counted from the origin.
	/// </summary>
	public void SetPosition (long pos)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		if (pos < 0)
		{
			throw new ArgumentOutOfRangeException ("value", "value cannot be negative");
		}
		if (pos > Int32.MaxValue)
		{
			throw new ArgumentOutOfRangeException ("value", "Value cannot be greater than Int32.MaxValue");
		}
		// Not checked against length. A later write fills the gap with zeros.
		m_position = m_origin + (int)pos;
	}

	/// <summary>
	/// Reads up to count bytes into buffer and returns the number of bytes read.
	/// </summary>
	public int ReadBytes ([In, Out] byte [] buffer, int offset, int count)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		if (buffer == null)
		{
			throw new ArgumentNullException ("buffer", "buffer null");
		}

		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException ("offset",
			                                       "offset negative out of range");
		}

		if (count < 0)
		{
			throw new ArgumentOutOfRangeException ("count",
			                                       "count negative out of range");
		}
		if (buffer.Length - offset < count)
		{
			throw new ArgumentException ("invalid offset count");
		}
		// n is negative when position is past length, which returns 0.
		int n = m_length - m_position;
		if (n > count)
		{
			n = count;
		}
		if (n <= 0)
		{
			return 0;
		}

		// Up to 8 bytes are copied one at a time, back to front; larger counts use
		// Buffer.BlockCopy. Both produce the same result.
		if (n <= 8)
		{
			int byteCount = n;
			while (--byteCount >= 0)
			{
				buffer [offset + byteCount] = m_array [m_position + byteCount];
			}
		}
		else
		{
			Buffer.BlockCopy (m_array, m_position, buffer, offset, n);
		}
		m_position += n;

		return n;
	}

	/// <summary>
	/// Reads the next byte, or returns -1 at the end of the data.
	/// </summary>
	public int ReadByte ()
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		if (m_position >= m_length)
		{
			return -1;
		}
		return m_array [m_position++];
	}

	/// <summary>
	/// Sets the position relative to the origin, the current position or the end.
	/// </summary>
	public long Seek (long offset, SeekOrigin seekOrigin)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		// Position may end past length. The result is the absolute index, including the origin,
		// unlike GetOffset.
		if (offset > Int32.MaxValue)
		{
			throw new ArgumentOutOfRangeException ("offset", "Value cannot be greater than Int32.MaxValue");
		}
		switch (seekOrigin)
		{
			case SeekOrigin.Begin:
			{
				if (offset < 0)
				{
					throw new IOException ("Seek before beginning of stream");
				}
				m_position = m_origin + (int)offset;
				break;
			}
			case SeekOrigin.Current:
			{
				if (offset + m_position < m_origin)
				{
					throw new IOException ("Seek before beginning of stream");
				}
				m_position += (int)offset;
				break;
			}
			case SeekOrigin.End:
			{
				if (m_length + offset < m_origin)
				{
					throw new IOException ("Seek before beginning of stream");
				}
				m_position = m_length + (int)offset;
				break;
			}
			default:
			{
				throw new ArgumentException ("offset value is not a valid seekOrigin value");
			}
		}
		return m_position;
	}

	/// <summary>
	/// Sets the length of the data, counted from the origin.
	/// </summary>
	public void SetLength (long value)
	{
		// No open check here, but Close clears m_writable, so this also throws after Close.
		if (!m_writable)
		{
			throw new Exception ("File not writable");
		}
		if (value > Int32.MaxValue)
		{
			throw new ArgumentOutOfRangeException ("value", "Value cannot be greater than Int32.MaxValue");
		}
		if (value < 0 || value > (Int32.MaxValue - m_origin))
		{
			throw new ArgumentOutOfRangeException ("value", "Value cannot be less than 0 or greater than Int32.MaxValue - ByteArray.Origin");
		}
		int newLength = m_origin + (int)value;
		// Growing without reallocating zeroes stale bytes: shrinking length 10 to 4 and then
		// setting 8 clears bytes 4 to 7. A new array from EnsureCapacity is already zero.
		if (!EnsureCapacity (newLength) && newLength > m_length)
		{
			Array.Clear (m_array, m_length, newLength - m_length);
		}
		m_length = newLength;
		// Shrinking pulls the position back to the new end.
		if (m_position > newLength)
		{
			m_position = newLength;
		}
	}

	/// <summary>
	/// Returns a copy of the data from the origin to the length.
	/// </summary>
	public byte [] ToArrayDirty ()
	{
		byte [] newCopy = new byte [m_length - m_origin];

		Buffer.BlockCopy (m_array, m_origin, newCopy, 0, m_length - m_origin);

		return newCopy;
	}

	/// <summary>
	/// Writes the specified bytes at the current position, growing the buffer if needed.
	/// </summary>
	public void WriteBytes ([In] byte [] buffer, int offset, int count)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		if (!m_writable)
		{
			throw new Exception ("File not writable");
		}
		if (buffer == null)
		{
			throw new ArgumentNullException ("buffer", "buffer null");
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException ("offset",
			                                       "offset negative out of range");
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException ("count",
			                                       "count negative out of range");
		}
		if (buffer.Length - offset < count)
		{
			throw new ArgumentException ("invalid offset count");
		}

		// A negative sum means int overflow.
		int newPosition = m_position + count;

		if (newPosition < 0)
		{
			throw new IOException ("Seek before beginning of stream");
		}

		if (newPosition > m_length)
		{
			// If position was set past length, the gap would keep stale bytes, so the whole range
			// from the old length is zeroed unless a fresh array was allocated.
			bool mustClear = (m_position > m_length);
			if (newPosition > m_capacity && EnsureCapacity (newPosition))
			{
				mustClear = false;
			}
			if (mustClear)
			{
				Array.Clear (m_array, m_length, newPosition - m_length);
			}
			m_length = newPosition;
		}

		if (count <= 8)
		{
			int byteCount = count;
			while (--byteCount >= 0)
			{
				m_array [m_position + byteCount] = buffer [offset + byteCount];
			}
		}
		else
		{
			Buffer.BlockCopy (buffer, offset, m_array, m_position, count);
		}
		m_position = newPosition;
	}

	/// <summary>
	/// Writes a single byte at the current position.
	/// </summary>
	public void WriteByte (byte value)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		if (!m_writable)
		{
			throw new Exception ("File not writable");
		}

		if (m_position >= m_length)
		{
			int newPosition = m_position + 1;
			bool mustClear = (m_position > m_length);
			if (newPosition >= m_capacity && EnsureCapacity (newPosition))
			{
				mustClear = false;
			}
			if (mustClear)
			{
				// Only the gap is cleared; the byte at m_position is written next.
				Array.Clear (m_array, m_length, m_position - m_length);
			}
			m_length = newPosition;
		}
		m_array [m_position++] = value;
	}

	/// <summary>
	/// Writes the data from the origin to the length to the destination stream.
	/// </summary>
	public void WriteTo (Stream destination)
	{
		if (!m_isOpen)
		{
			throw new Exception ("Stream not open");
		}
		if (destination == null)
		{
			throw new ArgumentNullException ("destination", "destination stream is null");
		}
		destination.Write (m_array, m_origin, m_length - m_origin);
	}

	#endregion

	#region Fields

	// The data
	private byte [] m_array;

	/// <summary>
	/// All of m_origin, m_position, m_length and m_capacity are absolute indices into m_array.
	/// Public getters subtract m_origin; Seek's return value does not.
	/// </summary>
	private int m_origin;
	private int m_position;
	// index after the last valid data byte in the array
	private int m_length;
	private int m_capacity;
	private bool m_expandable;
	private bool m_writable;
	private bool m_exposable;

	private bool m_isOpen;

	private bool m_disposed;

	#endregion
}
