using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Array-backed stack. Enumeration, ToArray and both copy methods yield items from the top (last
/// pushed) to the bottom.
/// </summary>
internal sealed class ReverseStack<T> : IEnumerable<T>, ICollection, IEnumerable
{
	public struct ReverseStackEnumerator : IEnumerator<T>, IDisposable, IEnumerator
	{
		private ReverseStack<T> stack;

		private int index;

		private int version;

		private T current;

		public T Current
		{
			get
			{
				// -2 means not started; -1 means finished or disposed.
				if (index == -2)
				{
					throw new InvalidOperationException(StringDecoder.Decode(1035175989));
				}
				if (index == -1)
				{
					throw new InvalidOperationException(StringDecoder.Decode(1035175960));
				}
				return current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				if (index == -2)
				{
					throw new InvalidOperationException(StringDecoder.Decode(1035175989));
				}
				if (index == -1)
				{
					throw new InvalidOperationException(StringDecoder.Decode(1035175960));
				}
				return current;
			}
		}

		internal ReverseStackEnumerator(ReverseStack<T> stack)
		{
			this.stack = stack;
			// Version snapshot. Any later Push, Pop, Clear or shrinking TrimExcess makes MoveNext
			// and Reset throw.
			version = this.stack.version;
			index = -2;
			current = default(T);
		}

		public void Dispose()
		{
			index = -1;
		}

		public bool MoveNext()
		{
			if (version != stack.version)
			{
				throw new InvalidOperationException(StringDecoder.Decode(1035175981));
			}
			if (index == -2)
			{
				// The first call starts at the top. On an empty stack it returns false and leaves
				// index at -1, the finished state.
				index = stack.count - 1;
				bool flag = index >= 0;
				if (flag)
				{
					current = stack.items[index];
				}
				return flag;
			}
			if (index == -1)
			{
				return false;
			}
			bool flag2 = --index >= 0;
			if (flag2)
			{
				current = stack.items[index];
				return flag2;
			}
			// Clears current once the bottom is passed, so it no longer holds the last item.
			current = default(T);
			return flag2;
		}

		void IEnumerator.Reset()
		{
			if (version != stack.version)
			{
				throw new InvalidOperationException(StringDecoder.Decode(1035175981));
			}
			index = -2;
			current = default(T);
		}
	}

	private T[] items;

	private int count;

	private int version;

	[NonSerialized]
	private object syncRoot;

	/// <summary>
	/// Shared zero-length array for the default constructor; the first Push replaces it with four
	/// slots.
	/// </summary>
	private static T[] emptyItems = new T[0];

	public int Count => count;

	bool ICollection.IsSynchronized => false;

	object ICollection.SyncRoot
	{
		get
		{
			if (syncRoot == null)
			{
				// Only the first thread's object is installed; the others read that one.
				Interlocked.CompareExchange(ref syncRoot, new object(), null);
			}
			return syncRoot;
		}
	}

	public ReverseStack()
	{
		items = emptyItems;
		count = 0;
		version = 0;
	}

	public ReverseStack(int capacity)
	{
		if (capacity < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176040), StringDecoder.Decode(1035176037));
		}
		items = new T[capacity];
		count = 0;
		version = 0;
	}

	public ReverseStack(IEnumerable<T> collection)
	{
		if (collection == null)
		{
			throw new ArgumentNullException(StringDecoder.Decode(1035176054));
		}
		// Copies in the collection's own order, so its last element ends up on top. The enumerable
		// path below does the same.
		if (collection is ICollection<T> source)
		{
			int sourceCount = source.Count;
			items = new T[sourceCount];
			source.CopyTo(items, 0);
			count = sourceCount;
			return;
		}
		count = 0;
		items = new T[4];
		using IEnumerator<T> enumerator = collection.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Push(enumerator.Current);
		}
	}

	public void Clear()
	{
		Array.Clear(items, 0, count);
		count = 0;
		version++;
	}

	public bool Contains(T item)
	{
		int num = count;
		EqualityComparer<T> @default = EqualityComparer<T>.Default;
		// Scans from the top down. A null argument matches only null items.
		while (num-- > 0)
		{
			if (item == null)
			{
				if (items[num] == null)
				{
					return true;
				}
			}
			else if (items[num] != null && @default.Equals(items[num], item))
			{
				return true;
			}
		}
		return false;
	}

	public void CopyToReversed(T[] array, int arrayIndex)
	{
		if (array == null)
		{
			throw new ArgumentNullException(StringDecoder.Decode(1035176003));
		}
		if (arrayIndex < 0 || arrayIndex > array.Length)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176028), StringDecoder.Decode(1035176105));
		}
		if (array.Length - arrayIndex < count)
		{
			throw new ArgumentException(StringDecoder.Decode(1035176091));
		}
		// Copies bottom first, then reverses in place. For a stack holding 1, 2, 3 (3 on top) the
		// target gets 3, 2, 1.
		Array.Copy(items, 0, array, arrayIndex, count);
		Array.Reverse(array, arrayIndex, count);
	}

	void ICollection.CopyTo(Array array, int arrayIndex)
	{
		if (array == null)
		{
			throw new ArgumentNullException(StringDecoder.Decode(1035176161));
		}
		if (array.Rank != 1)
		{
			throw new ArgumentException(StringDecoder.Decode(1035176186));
		}
		if (array.GetLowerBound(0) != 0)
		{
			throw new ArgumentException(StringDecoder.Decode(1035176159));
		}
		if (arrayIndex < 0 || arrayIndex > array.Length)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176251), StringDecoder.Decode(1035176244));
		}
		if (array.Length - arrayIndex < count)
		{
			throw new ArgumentException(StringDecoder.Decode(1035176216));
		}
		try
		{
			Array.Copy(items, 0, array, arrayIndex, count);
			Array.Reverse(array, arrayIndex, count);
		}
		catch (ArrayTypeMismatchException)
		{
			throw new ArgumentException(StringDecoder.Decode(1035176295));
		}
	}

	public ReverseStackEnumerator GetStackEnumerator()
	{
		return new ReverseStackEnumerator(this);
	}

	IEnumerator<T> IEnumerable<T>.GetEnumerator()
	{
		return new ReverseStackEnumerator(this);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return new ReverseStackEnumerator(this);
	}

	public void TrimExcess()
	{
		// Shrinks only below 90% use. Capacity 10 gives a limit of 9: 8 items trims, 9 items does
		// not.
		int num = (int)(items.Length * 0.9);
		if (count < num)
		{
			T[] array = new T[count];
			Array.Copy(items, 0, array, 0, count);
			items = array;
			version++;
		}
	}

	public T Peek()
	{
		if (count == 0)
		{
			throw new InvalidOperationException(StringDecoder.Decode(1035176263));
		}
		return items[count - 1];
	}

	public T Pop()
	{
		if (count == 0)
		{
			throw new InvalidOperationException(StringDecoder.Decode(1035176263));
		}
		version++;
		T[] array = items;
		int num = --count;
		T result = array[num];
		T[] array2 = items;
		int num2 = count;
		// Clears the vacated slot so the array no longer holds the popped item.
		array2[num2] = default(T);
		return result;
	}

	public void Push(T item)
	{
		if (count == items.Length)
		{
			// Doubles the capacity, or goes from empty to 4, so pushes are amortized constant
			// time.
			T[] array = new T[((items.Length != 0) ? (2 * items.Length) : 4)];
			Array.Copy(items, 0, array, 0, count);
			items = array;
		}
		items[count++] = item;
		version++;
	}

	public T[] ToArray()
	{
		T[] array = new T[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = items[count - i - 1];
		}
		return array;
	}
}
