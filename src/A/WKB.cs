using System;
using System.Collections.Generic;
using System.Text;

namespace A
{
    // Generic List with support for Subscript and Sorted Insert; uses an internal List<>.
    public class WKB <T> : ICollection<T>, IList<T> where T : IComparable<T>
    {
        List<T> dic = new List<T>();

        public IEnumerator<T> GetEnumerator()
        {
            return dic.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return dic.GetEnumerator();
        }
        
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public WKB() { }

        /// <summary>
        /// A null source yields an empty list rather than an exception; the other AddRange
        /// overloads ignore null the same way.
        /// </summary>
        public WKB(WKB<T> a) { if (a != null) { AddRange(a); } }

        public WKB(params T[] a) { if (a != null) { AddRange(a); } }

        public bool IsEmpty { get { return (this.Count == 0); } }

        public void AddRange(WKB<T> a) { if (a != null) { dic.AddRange(a); } }

        public void AddRange(IEnumerable<T> a) { if (a != null) { dic.AddRange(a); } }

        public void AddRange(T[] a) { if (a != null) { dic.AddRange(a); } }

        // Insert into sorted list
        public virtual void AddInsert(T item, bool unique)
        {
            // Null items are rejected before any CompareTo call, which would otherwise fail on a
            // null receiver.
            if (item == null) throw RZE.A(MND.A(239766));
            int len = dic.Count;
            int i;
            // Walks forward to the first element not less than item, so equal items land before
            // existing equals; with unique set, an equal element already present stops the insert.
            // Cost is linear in Count.
            for (i = 0; i < len; i ++) {
                if (item.CompareTo(dic[i]) == 0 && unique) return;
                if (item.CompareTo(dic[i]) <= 0) break;
            }
            // When no element is greater or equal, i equals Count and the item is appended; on an
            // empty list it goes in at index 0.
            this.Insert(i, item);
        }

        /// <summary>
        /// Non-unique overload: duplicates are kept, and the new one is placed ahead of its equals.
        /// </summary>
        public void AddInsert(T item) { if (item == null) throw RZE.A(MND.A(239766)); AddInsert(item, false); }

        public T[] ToArray() { List<T> a = dic; return a.ToArray(); }

        public T this[int index] { get { return dic[index]; } set { dic[index] = (T)value; } }

        public void Add(T item) { dic.Add(item); }

        public void Clear() { dic.Clear(); }
        
        public bool Contains(T item) { return dic.Contains(item); }

        public int IndexOf(T item) { return dic.IndexOf(item); }

        public void Insert(int index, T item) { dic.Insert(index, item); }

        public bool Remove(T item) { return dic.Remove(item); }

        public void RemoveAt(int index) { dic.RemoveAt(index); }

        public string ToString(string sep)
        {
            StringBuilder s = new StringBuilder();
            // Separator goes between items only, so an empty list gives an empty string and one
            // item gives no separator.
            for (int i = 0; i < this.Count; i ++) { if (i != 0) s.Append(sep); s.Append(this [i].ToString()); }
            return s.ToString();
        }

        public override string ToString() { return this.ToString(MND.A(11081)); }

        public int Count { get { return dic.Count; } }

        public bool IsSynchronized { get { return false; } }

        public object SyncRoot { get { return this; } }

        public void CopyTo(T[] array, int arrayIndex) { dic.CopyTo(array, arrayIndex); }
    }
}
