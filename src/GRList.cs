/*
 * A growable array whose items are buffer[0] to buffer[count - 1]; buffer is public and may be
 * longer than count. Add and Insert grow it, and removals shift later items down. ToArray trims
 * buffer to count and returns that array itself.
 */
using System;
using UnityEngine;

/// <summary>
/// Simplified alternative to List<T> that allows direct buffer access for speed.
/// </summary>

[Serializable]
public class GRList<T>
{
   protected int _count;

   [SerializeField]
   public T[] buffer;

   public GRList(int capacity)
   {
      this.buffer = new T[capacity];
      this._count = 0;
   }

   public int count
   {
      get { return _count; }
   }

   public System.Collections.Generic.IEnumerator<T> GetEnumerator()
   {
      if (buffer != null)
      {
         for (int i = 0; i < this._count; i++)
            yield return buffer[i];
      }
   }

   /// <summary>
   /// Checks only the array bounds, so indices between count and buffer.Length read or write spare
   /// slots.
   /// </summary>
   public T this[int i]
   {
      get { return buffer[i]; }
      set { buffer[i] = value; }
   }

   // Grows the array so that more items will fit
   void AllocateMore()
   {
      // Doubles capacity with a floor of 32, e.g. 20 becomes 40 and 10 becomes 32; a null buffer
      // starts at 32.
      T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
      if (buffer != null && _count > 0)
         buffer.CopyTo(newList,0);
      buffer = newList;
   }

   // Remove unused space
   void Trim()
   {
      // An empty list releases its buffer entirely, so ToArray on an empty list returns null.
      if (_count > 0)
      {
         if (_count < buffer.Length)
         {
            T[] newList = new T[_count];
            for (int i = 0; i < _count; i++)
               newList[i] = buffer[i];
            buffer = newList;
         }
      }
      else buffer = null;
   }

   public void Clear()
   {
      // Keeps the buffer and its old items, so they stay referenced until overwritten; Release
      // drops the buffer as well.
      _count = 0;
   }

   public void Release()
   {
      _count = 0;
      buffer = null;
   }

   /// <summary>
   /// Fast version of Add that does not use until system
   /// </summary>
   public void Add(T item)
   {
      if (buffer == null || _count == buffer.Length)
         AllocateMore();
      buffer[_count++] = item;
   }

   /// <summary>
   /// Insert an item at the specified index, pushing the entries back.
   /// </summary>
   public void Insert(int index, T item)
   {
      if (buffer == null || _count == buffer.Length)
         AllocateMore();

      // Shifts items from index up one slot, working from the end so none is overwritten before it
      // moves; an index at or past count appends instead.
      if (index < _count)
      {
         for (int i = _count; i > index; --i)
            buffer[i] = buffer[i - 1];
         buffer[index] = item;
         ++_count;
      }
      else Add(item);
   }

   /// Returns whether such an item already exists in the list.
   public bool Contains(T item)
   {
      if (buffer == null) return false;
      for (int i = 0; i < _count; ++i)
         if (buffer[i].Equals(item))
            return true;
      return false;
   }

   /// Remove an existing item.
   public bool Remove(T item)
   {
      if (buffer != null)
      {
         System.Collections.Generic.EqualityComparer<T> comp = System.Collections.Generic.EqualityComparer<T>.Default;

         for (int i = 0; i < _count; ++i)
         {
            if (comp.Equals(buffer[i], item))
            {
               --_count;
               buffer[i] = default(T);
               for (int b = i; b < _count; ++b)
                  buffer[b] = buffer[b + 1];
               return true;
            }
         }
      }
      return false;
   }

   /// <summary>
   /// Remove an item at the specified index.
   /// </summary>

   public void RemoveAt(int index)
   {
      if (buffer != null && index < _count)
      {
         --_count;
         buffer[index] = default(T);
         for (int b = index; b < _count; ++b)
            buffer[b] = buffer[b + 1];
      }
   }

   public T[] ToArray()
   {
      // Trim may replace buffer with a shorter array, so later Adds grow it again; the returned
      // array is the list's own storage.
      Trim();
      return buffer;
   }


   public void Sort(Comparison<T> comparer)
   {
      // Bubble sort: repeats passes that swap adjacent out-of-order pairs until a pass makes no
      // swap, so equal items keep their order; e.g. [3,1,2] becomes [1,2,3] in the first pass and
      // a second pass confirms it.
      bool swap = true;
      while (swap)
      {
         swap = false;
         for (int i = 1; i < _count; i++)
         {
            if (comparer(buffer[i - 1], buffer[i]) > 0)
            {
               T value = buffer[i];
               buffer[i] = buffer[i - 1];
               buffer[i - 1] = value;
               swap = true;
            }
         }
      }
   }
   

   public int IndexOf(T item)
   {
      if (buffer == null)
         return -1;

      for (int i = 0; i < _count; i++)
      {
         if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(buffer[i], item))
            return i;
      }

      return -1;
   }
}
