using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// List with Java-style method names layered over List&lt;T&gt;.
    /// </summary>
    public class ADArrayList<T> : List<T>
    {
        public ADArrayList()
        {
        }

        public ADArrayList(int initialCapacity) : base(initialCapacity)
        {
        }

        /// <summary>
        /// Ensures that this ADArrayList contains the specified element (optional operation).
        /// </summary>
        /// <param name="e">element whose presence in this list is to be ensured. </param>
        /// <returns>true (as per the general contract of the Collection.add method).</returns>
        public virtual bool add(T e)
        {
            base.Add(e);
            // Always true, since appending never rejects an element.
            return true;
        }

        /// <summary>
        /// Inserts the specified element at the specified position in this ADArrayList (optional operation).
        /// </summary>
        /// <param name="index">index at which the specified element is to be inserted.</param>
        /// <param name="element">element to be inserted.</param>
        public virtual void add(int index, T element)
        {
            base.Insert(index, element);
        }

        /// <summary>
        /// Appends all of the elements in the specified Collection to the end of this ADArrayList, in the order
        /// that they are returned by the specified Collection's Iterator.
        /// </summary>
        /// <param name="c"> elements to be inserted into this list. </param>
        /// <returns> true if this list changed as a result of the call. </returns>
        public virtual bool addAll<T1>(ICollection<T1> c) where T1 : T
        {
            // Appending is insertion at Count, so both overloads share one path.
            return addAll(Count, c);
        }

        /// <summary>
        /// Inserts all of the elements in the specified Collection into this ADArrayList at the specified position.
        /// Shifts the element currently at that position (if any) and any subsequent elements to the right.
        /// </summary>
        /// <param name="index"> index at which to insert first element from the specified collection. </param>
        /// <param name="c">  elements to be inserted into this list. </param>
        /// <returns> true if this list changed as a result of the call. </returns>
        public virtual bool addAll<T1>(int index, ICollection<T1> c) where T1 : T
        {
            bool responseCode = false;
            // The source is copied first, so adding a list to itself reads a stable snapshot.
            List<T1> tempList = new List<T1>();
            tempList.AddRange(c);
            if (tempList.Count > 0)
            {
                responseCode = true;
                // Inserting back to front at the same index keeps the source order: [a,b] at index
                // 1 of [x,y] gives [x,a,b,y].
                for (int i = tempList.Count - 1; i >= 0; i--)
                {
                    base.Insert(index, (T)(object)tempList[i]);
                }
            }
            // False only for an empty source; an index outside 0..Count throws only when there is
            // something to insert.
            return responseCode;
        }

        /// <summary>
        /// Returns the element at the specified position in this ADArrayList.
        /// </summary>
        /// <param name="index"> index of element to return. </param>
        /// <returns> the element at the specified position in this list. </returns>
        public virtual T get(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Removes all of the elements from this ADArrayList. The ADArrayList will be empty after this call returns (unless it throws an exception).
        /// </summary>
        public virtual void clear()
        {
            Clear();
        }

        /// <summary>
        /// Returns the number of elements in this ADArrayList.
        /// </summary>
        /// <returns> the number of elements in this ADArrayList. </returns>
        public int size()
        {
            return Count;
        }
    }
}
