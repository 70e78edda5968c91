/*
 * Keeps unique items in ascending order by storing them as keys of a SortedList with unused
 * values, so T needs an ordering the default comparer accepts. Add ignores duplicates and
 * enumeration walks the sorted keys. DeepCopy clears this set and adds the other set's items as
 * they are, without cloning them.
 */
using System.Collections.Generic;
using System.Collections;

namespace DelaunayTriangulator
{
   internal class Set<T> : IEnumerable<T>
   {
      SortedList<T, int> list;

      public Set()
      {
         list = new SortedList<T, int>();
      }

      #region IEnumerable<T> Members

      IEnumerator<T> IEnumerable<T>.GetEnumerator()
      {
         return list.Keys.GetEnumerator();
      }

      #endregion

      #region IEnumerable Members

      IEnumerator IEnumerable.GetEnumerator()
      {
         return list.Keys.GetEnumerator();
      }

      #endregion

      public void Add(T k)
      {
         if (!list.ContainsKey(k))
            list.Add(k, 0);
      }

      public int Count
      {
         get { return list.Count; }
      }

      public void DeepCopy(Set<T> other)
      {
         this.list.Clear();
         foreach(T t in other.list.Keys)
         {
            this.Add(t);
         }
      }

      public void Clear()
      {
         this.list.Clear();
      }
   }
}
