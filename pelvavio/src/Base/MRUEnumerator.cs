using System;
using System.Collections;

namespace pelvavio.Base
{
	public class MRUEnumerator : IEnumerator
	{
		object[] collection;
		int index = -1;
		/// <summary>
		/// Values are read back through the list at access time, so only the key order is frozen.
		/// </summary>
		MRUList list;
		internal MRUEnumerator(MRUList list, object[] collection)
		{
			this.collection = collection;
			this.list = list;
		}
		/// <summary>
		/// Resets the enumerator to the beginning so it can be enumerated again
		/// </summary>
		public void Reset()
		{
			// Reset is refused once the list changed after GetEnumerator, matching the other
			// members.
			if( list.Changed )
				throw new InvalidOperationException();
			index = -1;
		}
		/// <summary>
		/// Gets the current object in the list, or throws
		/// an InvalidOperation exception otherwise
		/// </summary>
		public object Current
		{
			get
			{
				if( index < 0	||
					index >= collection.Length ||
					list.Changed )
				{
					throw new InvalidOperationException();
				}
				return list.GetItem(collection[index]);
			}
		}
		public int CurrentIndex
		{
			get
			{
				if( index < 0	||
					index >= collection.Length ||
					list.Changed )
				{
					throw new InvalidOperationException();
				}
				return index;
			}
		}
		public object CurrentKey
		{
			get
			{
				if( index < 0	||
					index >= collection.Length ||
					list.Changed )
				{
					throw new InvalidOperationException();
				}
				return collection[index];
			}
		}
		public bool MoveNext()
		{
			index++;
			// Stepping past one beyond the end throws instead of returning false again, so
			// MoveNext must stop after the first false.
			if( index > collection.Length || list.Changed )
			{
				throw new InvalidOperationException();
			}
			return index < collection.Length;
		}
	}
}
