using System;
using System.Windows.Forms;
using System.Collections;

namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// Collection of TabPages.
	/// </summary>
	public class TabPageCollection : CollectionBase
	{
		#region Public

		public int IndexOf(TabPage item)
		{
			return List.IndexOf(item);
		}

		public void Add(TabPage item)
		{
			List.Add(item);
		}

		public void Insert(int index, TabPage item)
		{
			List.Insert(index, item);
		}

		public void Remove(TabPage item)
		{
			// Removing an item that is not in the collection does nothing.
			if(List.Contains(item))
				List.Remove(item);
		}

		public void RemoveAt(int index)
		{
			// An index outside the range is ignored.
			if(index <= Count - 1 && index >= 0)
				List.RemoveAt(index);
		}

		// Provide the strongly typed member for the collection.
		public TabPage this[int index]
		{
			get
			{
				// An index outside the range returns null.
				if (index > Count - 1 || index < 0)
				{	// return null if index is out of bounds
					return null;
				}
				return (TabPage)List[index];
			}
			set
			{
				// Setting an index outside the range is silently ignored.
				if (index <= Count - 1 && index >= 0)
				{	// set value only if it is in bounds
					List[index] = value;
				}
			}
		}
		public bool Contains(TabPage item)
		{
			return List.Contains(item);
		}
		#endregion
	}
}
