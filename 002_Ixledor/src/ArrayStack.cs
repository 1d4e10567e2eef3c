/*
 * A generic last-in-first-out stack stores its elements in a growable array from the bottom at
 * index 0 up to the top at size - 1, so Push and Pop work at the end of the array. Push, Pop,
 * Clear and a TrimExcess that reallocates each bump a version counter. The nested Enumerator
 * captures that counter and throws if the stack changes during iteration. Enumeration, CopyTo and
 * ToArray all yield elements top first, which is the reverse of their storage order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ArrayStack<T0> : IEnumerable<T0>, IEnumerable, ICollection {
    /// <summary>
    /// Slots at index size and above hold default(T0) after Pop or Clear, so the array keeps no
    /// stale references.
    /// </summary>
    private T0[] array;
    private int size;
    private int version;
    private Object syncRoot;

    public ArrayStack() {
        array = kz<T0>.cbt;
        size = 0;
        version = 0;
    }

    public ArrayStack(int capacity) {
        if (capacity < 0) {
            throw new ArgumentOutOfRangeException();
        }

        array = new T0[capacity];
        size = 0;
        version = 0;
    }

    public ArrayStack(IEnumerable<T0> collection) {
        if (collection == null) {
            throw new ArgumentNullException();
        }

        // Both branches leave the collection's last enumerated item on top. CopyTo keeps
        // enumeration order in indices 0 to count - 1, and the fallback pushes items one by one.
        ICollection<T0> coll = collection as ICollection<T0>;
        if (coll != null) {
            int count = coll.Count;
            array = new T0[count];
            coll.CopyTo(array, 0);
            size = count;
        } else {
            size = 0;
            array = new T0[4];
            foreach (T0 item in collection) {
                Push(item);
            }
        }
    }

    public int Count {
        get {
            return size;
        }
    }

    bool ICollection.IsSynchronized {
        get {
            return false;
        }
    }

    Object ICollection.SyncRoot {
        get {
            if (syncRoot == null) {
                // Because of CompareExchange, concurrent first callers all get the same object,
                // and only the first one created is kept.
                System.Threading.Interlocked.CompareExchange(ref syncRoot, new Object(), null);
            }

            return syncRoot;
        }
    }

    public void Clear() {
        Array.Clear(array, 0, size);
        size = 0;
        version++;
    }

    public bool Contains(T0 item) {
        // The scan runs from the top down. A null item matches only null slots, and null slots are
        // skipped otherwise, so the default comparer is never handed a null.
        int index = size;
        EqualityComparer<T0> c = EqualityComparer<T0>.Default;
        while (index-- > 0) {
            if (item == null) {
                if (array[index] == null) {
                    return true;
                }
            } else if (array[index] != null && c.Equals(array[index], item)) {
                return true;
            }
        }

        return false;
    }

    public void CopyTo(T0[] array, int arrayIndex) {
        if (array == null) {
            throw new ArgumentNullException(StringDecryptor.aca(-671056199));
        }

        if (arrayIndex < 0 || arrayIndex > array.Length) {
            throw new ArgumentOutOfRangeException(StringDecryptor.aca(-671056202), StringDecryptor.aca(-671056221));
        }

        if (array.Length - arrayIndex < size) {
            throw new ArgumentException(StringDecryptor.aca(-671056143));
        }

        // Elements are copied bottom to top and the copied range is then reversed, so pushing 1,
        // 2, 3 puts 3, 2, 1 into the destination starting at arrayIndex.
        Array.Copy(this.array, 0, array, arrayIndex, size);
        Array.Reverse(array, arrayIndex, size);
    }

    void ICollection.CopyTo(Array array, int arrayIndex) {
        if (array == null) {
            throw new ArgumentNullException();
        }

        if (array.Rank != 1) {
            throw new ArgumentException();
        }

        if (array.GetLowerBound(0) != 0) {
            throw new ArgumentException();
        }

        if (arrayIndex < 0 || arrayIndex > array.Length) {
            throw new ArgumentOutOfRangeException();
        }

        if (array.Length - arrayIndex < size) {
            throw new ArgumentException();
        }

        try {
            Array.Copy(this.array, 0, array, arrayIndex, size);
            Array.Reverse(array, arrayIndex, size);
        } catch (ArrayTypeMismatchException) {
            throw new ArgumentException();
        }
    }

    public Enumerator GetEnumerator() {
        return new Enumerator(this);
    }

    IEnumerator<T0> IEnumerable<T0>.GetEnumerator() {
        return new Enumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return new Enumerator(this);
    }

    public void TrimExcess() {
        // The array shrinks only when less than 90% of capacity is used. With capacity 10 the
        // threshold is 9, so size 8 trims to length 8, while size 9 keeps the array.
        int treshhold = (int)(array.Length * 0.9);
        if (size < treshhold) {
            T0[] newArray = new T0[size];
            Array.Copy(array, 0, newArray, 0, size);
            array = newArray;
            version++;
        }
    }

    public T0 Peek() {
        // Peek leaves version unchanged, so peeking does not invalidate an active enumerator.
        if (size == 0) {
            throw new InvalidOperationException();
        }

        return array[size - 1];
    }

    public T0 Pop() {
        if (size == 0) {
            throw new InvalidOperationException();
        }

        version++;
        T0 item = array[--size];
        // The vacated slot is cleared so that the array drops its reference to the popped item.
        array[size] = default(T0);
        return item;
    }

    public void Push(T0 item) {
        if (size == array.Length) {
            // A zero-length array grows to 4, and otherwise capacity doubles (4, 8, 16); existing
            // elements keep their indices.
            T0[] newArray = new T0[array.Length == 0 ? 4 : 2 * array.Length];
            Array.Copy(array, 0, newArray, 0, size);
            array = newArray;
        }

        array[size++] = item;
        version++;
    }

    public T0[] ToArray() {
        T0[] result = new T0[size];
        for (int i = 0; i < size; i++) {
            // The result is filled top first, so storage [a, b, c] gives [c, b, a].
            result[i] = array[size - i - 1];
        }

        return result;
    }

    /// <summary>
    /// The enumerator walks from index size - 1 down to 0. An index of -2 means not started and -1
    /// means finished or disposed, and Current throws in both states.
    /// </summary>
    public struct Enumerator : IEnumerator<T0>, IDisposable, IEnumerator {
        private ArrayStack<T0> stack;
        private int index;
        private int version;
        private T0 current;

        internal Enumerator(ArrayStack<T0> q) {
            stack = q;
            // This snapshot is checked on every MoveNext and Reset, so any later Push, Pop, Clear
            // or reallocating TrimExcess makes them throw.
            version = stack.version;
            index = -2;
            current = default(T0);
        }

        public void Dispose() {
            index = -1;
        }

        public bool MoveNext() {
            if (version != stack.version) {
                throw new InvalidOperationException(StringDecryptor.aca(-671056303));
            }

            if (index == -2) {
                // On an empty stack the first call sets index to -1, so it returns false now and
                // on every later call.
                index = stack.size - 1;
                bool hasMore = index >= 0;
                if (hasMore) {
                    current = stack.array[index];
                }

                return hasMore;
            }

            if (index == -1) {
                return false;
            }

            // Stepping below 0 leaves index at -1, the finished state, and current is reset to
            // default.
            bool retval = --index >= 0;
            if (retval) {
                current = stack.array[index];
            } else {
                current = default(T0);
            }

            return retval;
        }

        public T0 Current {
            get {
                if (index == -2) {
                    throw new InvalidOperationException();
                }

                if (index == -1) {
                    throw new InvalidOperationException();
                }

                return current;
            }
        }

        Object IEnumerator.Current {
            get {
                if (index == -2) {
                    throw new InvalidOperationException();
                }

                if (index == -1) {
                    throw new InvalidOperationException();
                }

                return current;
            }
        }

        void IEnumerator.Reset() {
            if (version != stack.version) {
                throw new InvalidOperationException();
            }

            // Reset returns the enumerator to the not-started state, so the next MoveNext begins
            // again at the top.
            index = -2;
            current = default(T0);
        }
    }
}
