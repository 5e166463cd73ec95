using System;
using System.Collections;

namespace pelvavio.Base
{
	/// <summary>
	/// Most Recently Used List, keeps track of which objects were the least recently used
	/// and finds them for you when they're needed. Also supports general hash table usage
	/// so it can be used for more than just one purpose.
	/// 
	/// Note: treat this class as being non-thread-safe, never use getEnumerator when any of
	/// the other methods are running, and only run a single enumeratir at a time.
	/// </summary>
	public class MRUList : ICollection
	{
		/// <summary>
		/// Keys in most-recently-used order, index 0 newest; every key here is also a key of
		/// _internalDir.
		/// </summary>
		ArrayList _internalList;
		Hashtable _internalDir;
		/// <summary>
		/// Set by every access or mutation and cleared only by GetEnumerator, so any use after
		/// enumeration starts invalidates live enumerators.
		/// </summary>
		bool _changed;
		public MRUList()
		{
			_internalList = new ArrayList();
			_internalDir = new Hashtable();
		}
		public MRUList(int initSize)
		{
			_internalList = new ArrayList(initSize);
			_internalDir = new Hashtable(initSize);
		}
		internal bool Changed
		{
			get
			{
				return _changed;
			}
		}
		internal object GetItem(object key)
		{
			return _internalDir[key];
		}
		public object this[object key]
		{
			get
			{
				// Missing keys throw here rather than returning null, unlike GetItem which
				// enumerators use without reordering.
				if( ! _internalDir.ContainsKey(key) )
				{
					throw new ArgumentOutOfRangeException();
				}
				object returnVal = _internalDir[key];
				// Reading through the indexer promotes the key, so lookups change recency order.
				MoveToTop(key);
				_changed = true;
				return returnVal;
			}
			set
			{
				// An existing key gets the new value and moves to the top.
				_internalDir[key] = value;
				MoveToTop(key);
				_changed = true;
			}
		}
		public bool Contains(object obj)
		{
			// Checks keys, not values, because only keys are stored in the order list.
			return _internalList.Contains(obj);
		}
		/// <summary>
		/// If the list is empty returns null, otherwise returns the 
		/// most recently used value.
		/// </summary>
		/// <returns></returns>
		public object Peek()
		{
			if( _internalList.Count == 0 )
			{
				return null;
			}
			// Looks up the value of the newest key, not the key itself.
			return _internalDir[_internalList[0]];
		}
		/// <summary>
		/// adds a value with a given key to the list
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void Add(object key, object value)
		{
			_internalDir.Add(key, value);
			MoveToTop(key);
			_changed = true;
		}
		/// <summary>
		/// removes the item matching the key from the list
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public object Remove(object key)
		{
			// An absent key returns null and leaves the collection unchanged apart from the
			// changed flag.
			object returnVal = _internalDir[key];
			_internalDir.Remove(key);
			_internalList.Remove(key);
			_changed = true;
			return returnVal;
		}
		public void Clear()
		{
			_internalList.Clear();
			_internalDir.Clear();
			_changed = true;
		}
		/// <summary>
		/// Given an object will move that object to the top of the list,
		/// use this method instead of indexing into the MRUList.
		/// </summary>
		/// <param name="obj"></param>
		public void MoveItemToTop(object obj)
		{
			_changed = true;
			MoveToTop(obj);
		}
		private void MoveToTop(object obj)
		{
			// Removing first keeps each key at most once in the order list; this search is linear
			// in Count.
			if( Contains(obj) )
			{
				_internalList.Remove(obj);
			}
			_internalList.Insert(0, obj);
		}
		public int Count
		{
			get
			{
				return _internalList.Count;
			}
		}
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		public void CopyTo(Array array, int index)
		{
			for( int i = 0; i < _internalList.Count; i++ )
			{
				array.SetValue(_internalDir[_internalList[i]], index + i);
			}
		}
		object _syncRoot = new object();
		public object SyncRoot
		{
			get
			{
				return _syncRoot;
			}
		}
		public IEnumerator GetEnumerator()
		{
			_changed = false;
			return new MRUEnumerator(this, _internalList.ToArray());
		}
	}
}
