/*
 * Typed list of ColumnHeader items built on CollectionBase that ignores out-of-range indices
 * instead of throwing.
 */
using System.Collections;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
    public class ColumnHeaderCollection : System.Collections.CollectionBase
    {
        public void Add(ColumnHeader aColumnHeader)
        {
            this.List.Add(aColumnHeader);
        }

        public void Remove(int index)
        {
            // With Count 3, index 3 fails because 3 > 2, and nothing is removed; Remove behaves
            // exactly like RemoveAt.
            if (index > this.Count - 1 || index < 0)
                return;

            List.RemoveAt(index);

        }

        public void RemoveAt(int index)
        {
            if (index > this.Count - 1 || index < 0)
                return;
            List.RemoveAt(index);
        }

        public ColumnHeader this[int index]
        {
            get
            {
                // Out-of-range reads return null and out-of-range writes are dropped, so callers
                // must check for null.
                if (index <= this.Count - 1 && index >= 0)
                    return (ColumnHeader)this.List[index];
                else
                    return null;
            }
            set
            {
                if (index <= this.Count - 1 && index >= 0)
                    this.List[index] = value;
            }
        }
    }
}
