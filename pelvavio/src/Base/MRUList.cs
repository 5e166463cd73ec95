/*
 * Stores key/value pairs in a dictionary and keeps a separate key list ordered most recently used
 * first. Add, the indexer getter and the indexer setter move a key to index 0 through MoveToTop,
 * while GetItem, TryGetValue, Peek and ToArray read without reordering. Each change and each
 * indexer read sets _changed. The non-generic GetEnumerator clears the flag and takes a snapshot
 * of the key order, and its Enumerator throws InvalidOperationException as soon as the flag is set
 * again. The generic enumerator walks the dictionary rather than the recency list.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace pelvavio.Base
{
    public class MRUList<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Recency order with index 0 the most recent; MoveToTop removes a key before inserting it,
        /// so each key appears once. Count, Contains and ContainsKey read this list, not the
        /// dictionary.
        /// </summary>
        List<TKey> _internalList;
        /// <summary>
        /// Values by key; it holds the same keys as _internalList as long as every change goes
        /// through the methods of this class.
        /// </summary>
        Dictionary<TKey, TValue> _internalDir;
        /// <summary>
        /// Cleared only by the non-generic GetEnumerator and read by Enumerator through Changed.
        /// </summary>
        private bool _changed;

        private object _syncRoot = new object();

        public MRUList()
        {
            _internalList = new List<TKey>();
            _internalDir = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// initSize is only the starting capacity of both collections, not a limit on the entry
        /// count.
        /// </summary>
        public MRUList(int initSize)
        {
            _internalList = new List<TKey>(initSize);
            _internalDir = new Dictionary<TKey, TValue>(initSize);
        }


        /// <summary>
        /// True, if the list was changed
        /// </summary>
        internal bool Changed
        {
            get { return _changed; }
        }

        /// <summary>
        /// get Item with the specific <paramref name="key"/> without sorting
        /// </summary>
        /// <param name="key">Key/Index</param>
        /// <returns></returns>
        internal TValue GetItem(TKey key)
        {
            // Neither reorders nor sets _changed, which is why Enumerator.Current reads values
            // through here; an absent key throws KeyNotFoundException from the dictionary.
            return _internalDir[key];
        }


        /// <summary>
        /// Gets or sets the TValue at specific time
        /// </summary>
        /// <param name="key">time identifier</param>
        /// <returns>Value associated denoted by the time</returns>
        public TValue this[TKey key]
        {
            get
            {
                // An absent key throws ArgumentOutOfRangeException here instead of the
                // dictionary's KeyNotFoundException.
                if (!_internalDir.ContainsKey(key))
                    throw new ArgumentOutOfRangeException();

                TValue toReturn = _internalDir[key];
                // With keys [A, B, C], reading C leaves the order [C, A, B].
                MoveToTop(key);
                // Even a read sets the flag, so using the indexer inside an enumeration makes the
                // next MoveNext throw.
                _changed = true;
                return toReturn;
            }
            // Setting an existing key replaces its value and moves the key to the top.
            set
            {
                // A new key is added and an existing one has its value replaced; MoveToTop handles
                // both cases.
                _internalDir[key] = value;
                MoveToTop(key);
                _changed = true;
            }
        }

        public bool Contains(TKey key)
        {
            // Linear search of the key list, so the cost grows with Count.
            return _internalList.Contains(key);
        }

        /// <summary>
        /// Peeks the first point of time
        /// </summary>
        /// <returns>first time</returns>
        public TValue Peek()
        {
            // An empty list throws ArgumentNullException; otherwise the most recent value is
            // returned without moving it.
            if (_internalList.Count == 0)
                throw new ArgumentNullException();

            return _internalDir[_internalList[0]];
        }

        #region IDictionary<string,DataTable> Members

        /// <summary>
        /// Adds a new TValue with its associated time 
        /// </summary>
        /// <param name="key">time</param>
        /// <param name="value">value associatedtowards it</param>
        public void Add(TKey key, TValue value)
        {
            // A duplicate key makes Dictionary.Add throw before MoveToTop runs, so the key list
            // stays unchanged.
            _internalDir.Add(key, value);
            MoveToTop(key);
            _changed = true;
        }


        /// <summary>
        /// Removes a TVallue at the associated timepoint
        /// </summary>
        /// <param name="key">timpoint</param>
        /// <returns>the object removed off the list</returns>
        public TValue Remove(TKey key)
        {
            // An absent key throws KeyNotFoundException here, before either collection is touched.
            TValue toReturn = _internalDir[key];
            _internalDir.Remove(key);
            _internalList.Remove(key);
            _changed = true;
            return toReturn;
        }

        #endregion

        #region ICollection<KeyValuePair<string,DataTable>> Members

        /// <summary>
        /// Clears the list
        /// </summary>
        public void Clear()
        {
            _internalList.Clear();
            _internalDir.Clear();
            _changed = true;
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Moves an object "listItem" to the top
        /// </summary>
        /// <param name="listItem">elementname | identifier</param>
        public void MoveItemToTop(TKey obj)
        {
            _changed = true;
            MoveToTop(obj);
        }

        /// <summary>
        /// Removes the key if present and reinserts it at index 0. Moving B in [A, B, C] gives [B,
        /// A, C], and a new key D gives [D, A, B, C].
        /// </summary>
        private void MoveToTop(TKey obj)
        {
            if (Contains(obj))
                _internalList.Remove(obj);
            _internalList.Insert(0, obj);
        }
        #endregion

        #region IDictionary<string,TValue> Members


        public int Count
        {
            get { return _internalList.Count; }
        }

        public bool ContainsKey(TKey key)
        {
            return _internalList.Contains(key);
        }

        public ICollection<TKey> Keys
        {
            // Returns a copy in recency order, so later changes to the list do not show up in it.
            get { return new List<TKey>(_internalList); }
        }

        bool IDictionary<TKey, TValue>.Remove(TKey key)
        {
            // Checking first turns an absent key into a false result instead of the exception the
            // public Remove throws.
            if (ContainsKey(key))
            {
                Remove(key);
                return true;

            }
            return false;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            // Does not reorder or set _changed, unlike the indexer getter.
            value = default(TValue);
            if (!ContainsKey(key))
                return false;

            value = _internalDir[key];
            return true;
        }

        public ICollection<TValue> Values
        {
            // A copy in the dictionary's own order, not the recency order of _internalList.
            get { return new List<TValue>(_internalDir.Values); }
        }        
        #endregion

        #region ICollection<KeyValuePair<string,TValue>> Members

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            // The same path as Add(key, value): a duplicate key throws before the list is touched.
            _internalDir.Add(item.Key, item.Value);
            MoveToTop(item.Key);
            _changed = true;
        }


        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // Only the key is compared; a pair with the same key and a different value still
            // counts as contained.
            return ContainsKey(item.Key);
        }

        /// <summary>
        /// Copies every pair, most recent first, to array[arrayIndex] onwards. With arrayIndex 1
        /// and Count 3, the pairs go to array[1], array[2] and array[3].
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            if (arrayIndex < 0)
                throw new ArgumentException("Wrong index");
            if (array == null)
                throw new ArgumentNullException("Array is null");

            // With Length 4, arrayIndex 1 and Count 3, 4 - 1 = 3 is not less than 3, so the copy
            // proceeds; with Length 3 it throws.
            if (array.Length - arrayIndex < Count)
                throw new ArgumentException("Array is too short");


            for (int i = 0; i < Count; i++)
            {
                TKey key = _internalList[i];
                TValue value = _internalDir[key];
                array.SetValue(new KeyValuePair<TKey, TValue>(key, value), arrayIndex + i);
            }

        }
        /// <summary>
        /// Values in recency order, read without moving any key or setting the flag.
        /// </summary>
        public TValue[] ToArray()
        {
            TValue[] tmp = new TValue[Count];
            for (int i = 0; i < Count; i++)
            {
                TKey key = _internalList[i];
                TValue value = _internalDir[key];
                tmp.SetValue(value, i);
            }
            return tmp;
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return ((IDictionary<TKey, TValue>)this).Remove(item.Key);
        }

        #endregion


        #region IEnumerable<KeyValuePair<string,TValue>> Members

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            // Neither clears nor checks _changed, so changes during this enumeration raise only
            // what the dictionary itself raises.
            return _internalDir.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Clearing the flag here is what lets a new enumeration start after earlier changes;
            // the key array is a snapshot, while values are looked up live.
            _changed = false;
            return new Enumerator(this, _internalList.ToArray());
        }

        #endregion

        /// <summary>
        /// Walks a fixed array of keys and fetches each value from the owning list when Current is
        /// read.
        /// </summary>
        public class Enumerator : IEnumerator
        {
            private TKey[] collection;
            private MRUList<TKey, TValue> list;
            /// <summary>
            /// -1 means before the first element; MoveNext must be called before Current.
            /// </summary>
            private int index = -1;

            internal Enumerator(MRUList<TKey, TValue> list, TKey[] collection)
            {
                this.collection = collection;
                this.list = list;
            }

            #region IEnumerator Members

            public void Reset()
            {
                if (list.Changed)
                    throw new InvalidOperationException();
                index = -1;
            }

            public Object Current
            {
                get
                {
                    if (index < 0 || index >= collection.Length || list.Changed)
                        throw new InvalidOperationException();

                    TKey key = collection[index];
                    // GetItem keeps this read from setting _changed, so reading Current does not
                    // invalidate the enumeration.
                    return list.GetItem(key);
                }
            }

            public int CurrentIndex
            {
                get
                {
                    if (index < 0 || index >= collection.Length || list.Changed)
                        throw new InvalidOperationException();

                    return index;
                }
            }

            public TKey CurrentKey
            {
                get
                {
                    if (index < 0 || index >= collection.Length || list.Changed)
                        throw new InvalidOperationException();

                    return collection[index];
                }
            }

            public bool MoveNext()
            {
                // With 2 keys, successive calls return true, true and then false; a fourth call
                // pushes index to 3, past Length, and throws.
                index++;
                if (index > collection.Length || list.Changed)
                    throw new InvalidOperationException();

                return (index < collection.Length);
            }

            public void Dispose()
            {
                throw new Exception("The method or operation is not implemented.");
            }
            #endregion
        }
    }
}
