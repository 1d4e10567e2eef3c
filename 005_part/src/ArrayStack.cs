using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>可變長度大小的棧實現，這種數據結構就是先進後出。
/// 添加只能添加到這個棧的尾部在那裡，刪除也是如此，只是會刪除末尾元素。
/// </summary>
internal sealed class ArrayStack<T0> : IEnumerable<T0>, ICollection, IEnumerable
{
    #region Properties

    /// <summary>獲取該棧中的元素的數量</summary>
    public int Count
    {
        get
        {
            return count;
        }
    }

    bool ICollection.IsSynchronized
    {
        get
        {
            return false;
        }
    }

    object ICollection.SyncRoot
    {
        get
        {
            if (syncRoot == null)
            {
                // CompareExchange makes every concurrent first caller get the same lock object.
                System.Threading.Interlocked.CompareExchange(ref syncRoot, new object(), null);
            }
            return syncRoot;
        }
    }
    #endregion

    #region Enumerator

    /// <summary>
    /// The enumerator walks from the top (count - 1) down to 0. index is -2 before the first
    /// MoveNext and -1 after the end.
    /// </summary>
    public struct Enumerator : IEnumerator<T0>, IEnumerator, IDisposable
    {
        #region member Variables

        /// <summary>枚舉的堆棧</summary>
        private ArrayStack<T0> stack;

        /// <summary>當前元素的索引</summary>
        private int index;

        /// <summary>要枚舉的棧的版本號</summary>
        private int version;

        /// <summary>當前元素</summary>
        private T0 currentElement;

        #endregion

        #region Constructors

        /// <summary>初始化一個新的枚舉器。</summary>
        /// <param name="stack">枚舉的堆棧。</param>
        internal Enumerator(ArrayStack<T0> stack)
        {
            this.stack = stack;
            this.version = this.stack.version;
            this.index = -2;
            this.currentElement = default(T0);
        }

        #endregion

        #region IEnumerator<T0> Members

        /// <summary>進行清理工作。</summary>
        public void Dispose()
        {
            // Once disposed, the enumerator counts as ended, so Current throws.
            this.index = -1;
        }

        /// <summary>將枚舉數推進到棧的下一個元素。</summary>
        /// <returns>如果枚舉數成功地推進到下一個元素，則為 true；如果超過棧末端，則為 false。</returns>
        /// <exception cref="InvalidOperationException">在創建該棧之後棧被修改。</exception>
        public bool MoveNext()
        {

            // The version is checked first, so changes to the stack throw even after the end has
            // been reached.
            if (this.version != this.stack.version)
                throw new InvalidOperationException(StringResolver.GetString(241974714));
            if (index == -2)
            {
                // An empty stack gives -1 here, so this call returns false and so do all later
                // ones.
                index = (stack.count - 1);

                bool b = (index >= 0);
                if (b)
                {
                    currentElement = stack.elements[index];
                }
                return b;
            }
            if (index == -1)
            {
                return false;
            }

            // Dropping below 0 leaves index at -1, which marks the end and clears the current
            // element.
            bool isValidElement = (((this.index = this.index - 1) >= 0));
            if (isValidElement)
            {
                currentElement = stack.elements[index];
                return isValidElement;
            }
            currentElement = default(T0);
            return isValidElement;
        }

        /// <summary>獲取棧中的當前元素。</summary>
        public T0 Current        
        { 
            get
            {
                // Current throws both before the first MoveNext and after the end.
                if (this.index == -2)
                {
                    throw new InvalidOperationException(StringResolver.GetString(241974738));
                }
                if (this.index == -1)
                {
                    throw new InvalidOperationException(StringResolver.GetString(241974735));
                }
                return currentElement;
            }
        }

        #endregion

        #region IEnumerator Members
       
        /// <summary>獲取此枚舉數中的當前元素。 </summary>
        object System.Collections.IEnumerator.Current
        {
            get
            {
                if (this.index == -2)
                {
                    throw new InvalidOperationException(StringResolver.GetString(241974738));
                }
                if (this.index == -1)
                {
                    throw new InvalidOperationException(StringResolver.GetString(241974735));
                }
                return currentElement; 
            }
        }

        /// <summary>將枚舉數設置為其初始位置，該位置位於集合中第一個元素之前。</summary>
        /// <exception cref="InvalidOperationException">在創建該枚舉器之後棧被修改。</exception>
        void IEnumerator.Reset()
        {
            // A stack changed since this enumerator was created cannot be reset.
            if (this.version != this.stack.version)
                throw new InvalidOperationException(StringResolver.GetString(241974714));
            index = -2;
            currentElement = default(T0);
        }

        #endregion
    }
    #endregion
    #region Member Variables

    /// <summary>此棧的元素</summary>
    T0[] elements;

    /// <summary>棧元素的數量</summary>
    int count;

    /// <summary>棧的版本號。</summary>
    int version;

    [System.NonSerialized]
    object syncRoot;
    #endregion

    #region Constructors

    public ArrayStack()
    {
        // All empty stacks share this array, and the first Push replaces it with one of length 4.
        elements = emptyArray;
        count = 0;
        version = 0;
    }

    public ArrayStack(int capacity)
    {
        // A capacity of 0 is allowed. Push then grows the array to 4.
        if (capacity < 0)
            throw new ArgumentOutOfRangeException(StringResolver.GetString(241974783), StringResolver.GetString(241974754));
        elements = new T0[capacity];
        count = 0;
        version = 0;
    }

    /// <summary>創建一個包含指定collection中元素的棧</summary>
    public ArrayStack(IEnumerable<T0> collection)
    {
        if (collection == null)
            throw new ArgumentNullException(StringResolver.GetString(241974545));

        ICollection<T0> c = collection as ICollection<T0>;
        if (c != null)
        {
            // Easy case. We can initialize the array to the exact size and copy the elements in
            int count = c.Count;
            this.elements = new T0[count];
            // The collection's first element goes to slot 0, so its last becomes the top. For
            // example, [1, 2, 3] pops 3 first, just as if the items were pushed in order.
            c.CopyTo(this.elements, 0);
            this.count = count;
        }
        else
        {
            // We don't know how many elements are in the collection, so start with an empty stack
            // and grow as needed.
            this.count = 0;
            // When the size is unknown, the array starts at 4 and Push doubles it as needed.
            this.elements = new T0[4];

            using (IEnumerator<T0> enumerator = collection.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    this.Push(enumerator.Current);
                }
            }
        }
    }

    #endregion

    #region Methods

    static T0[] emptyArray = new T0[0];

    /// <summary>清除棧中的內容</summary>
    public void Clear()
    {
        // clear the elements so that the gc can reclaim the references.
        Array.Clear(this.elements, 0, count);
        count = 0;
        version++;
    }

    /// <summary>確定某元素是否在棧中</summary>
    /// <returns>如果在 棧 中找到 item，則為 true；否則為 false。</returns>
    public bool Contains(T0 item)
    {
        int currentSize = count;
        EqualityComparer<T0> equalityComparer = EqualityComparer<T0>.Default;
        // The search runs from top to bottom. A null item matches only a null slot, and other
        // items are compared with EqualityComparer<T0>.Default.
        while (currentSize-- > 0)
        {
            if (item == null)
            {
                if (this.elements[currentSize] == null)
                    return true;
            }
            else if (this.elements[currentSize] != null && equalityComparer.Equals(this.elements[currentSize], item))
                return true;
        }
        return false;
    }
    
    /// <summary>從棧的特定數組索引開始，所擁有的元素複製到一個數組。</summary>
    /// <param name="arrayIndex">array 中從零開始的索引，從此索引處開始複製</param>
    /// <exception cref="ArgumentNullException">array 為 null。 </exception>
    /// <exception cref="ArgumentOutOfRangeException">arrayIndex 小於 0。</exception>
    /// <exception cref="ArgumentException">棧中的元素數目大於目標數組從 arrayIndex 到目標數組末尾可容納的元素數。</exception>
    public void CopyItemsTo(T0[] array, int arrayIndex)
    {
        if (array == null)
            throw new ArgumentNullException(StringResolver.GetString(241974532));

        // arrayIndex may equal array.Length, which only works when the stack is empty.
        if (arrayIndex < 0 || arrayIndex > array.Length)
            throw new ArgumentOutOfRangeException(StringResolver.GetString(241974539), StringResolver.GetString(241974590));

        if (array.Length - arrayIndex < count)
            throw new ArgumentException(StringResolver.GetString(241974604));

        Array.Copy(this.elements, 0, array, arrayIndex, count);
        // After copying, the range is reversed so the top ends up first, e.g. pushing 1, 2, 3
        // gives [3, 2, 1].
        Array.Reverse(array, arrayIndex, count);
    }

    void ICollection.CopyTo(Array array, int arrayIndex)
    {
        if (array == null)
            throw new ArgumentNullException(StringResolver.GetString(241974630));

        if (array.Rank != 1)
            throw new ArgumentException(StringResolver.GetString(241974637));

        if (array.GetLowerBound(0) != 0)
            throw new ArgumentException(StringResolver.GetString(241974408));

        if (arrayIndex < 0 || arrayIndex > array.Length)
            throw new ArgumentOutOfRangeException(StringResolver.GetString(241974444), StringResolver.GetString(241974483));

        if (array.Length - arrayIndex < count)
            throw new ArgumentException(StringResolver.GetString(241974479));

        try
        {
            Array.Copy(this.elements, 0, array, arrayIndex, count);
            Array.Reverse(array, arrayIndex, count);
        }
        catch (ArrayTypeMismatchException)
        {
            // An incompatible element type is reported as ArgumentException.
            throw new ArgumentException(StringResolver.GetString(241974496));
        }
    }

    /// <summary>獲得此棧可遍歷它的元素的枚舉器</summary>
    public Enumerator GetValueEnumerator()
    {
        return new Enumerator(this);
    }

    /// <summary>此集合的泛型枚舉數實現</summary>
    IEnumerator<T0> IEnumerable<T0>.GetEnumerator()
    {
        return new Enumerator(this);
    }

    /// <summary>此集合的非泛型枚舉數實現</summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return new Enumerator(this);
    }

    /// <summary>將該棧的容量設置為該隊列實際包含的條目數。 </summary>
    public void TrimExcess()
    {
        // The array shrinks only when less than 90% of it is used. For a length of 10 the
        // threshold is 9: a count of 8 trims to 8, while a count of 9 keeps 10.
        int threshold = (int)(this.elements.Length * 0.9);

        if (count < threshold)
        {
            T0[] newelements = new T0[count];
            Array.Copy(this.elements, 0, newelements, 0, count);
            this.elements = newelements;
            this.version++;
        }
    }

    /// <summary>返回位於該棧頂部的對象但不將其移除。  </summary>
    public T0 Peek()
    {
        if (count == 0)
            throw new InvalidOperationException(StringResolver.GetString(241974272));

        return this.elements[count - 1];
    }

    /// <summary>移除位於該棧頂部的對象，並將其返回。  </summary>
    public T0 Pop()
    {
        if (count == 0)
            throw new InvalidOperationException(StringResolver.GetString(241974272));

        version++;
        T0 item = this.elements[--count];
        // The freed slot is cleared so the popped reference can be collected. Peek leaves version
        // unchanged.
        this.elements[count] = default(T0);
        return item;
    }

    /// <summary>將對象添加到該棧的頂部。   </summary>
    public void Push(T0 item)
    {
        if (count == this.elements.Length)
        {
            // Capacity doubles when full, starting at 4 from empty: 4, 8, 16.
            T0[] elements = new T0[(this.elements.Length == 0) ? 4 : (2 * this.elements.Length)];
            Array.Copy(this.elements, 0, elements, 0, count);
            this.elements = elements;
        }
        this.elements[count++] = item;
        version++;
    }

    /// <summary>複製一份棧轉換為數組 </summary>
    public T0[] ToArray()
    {
        T0[] objArray = new T0[count];
        for (int i = 0; i < count; i++)
        {
            // The top element comes first, matching the enumeration order.
            objArray[i] = elements[(count - i) - 1];
        }
        return objArray;
    }

    #endregion
}
