using AlviRel.Utils.Collections;
using System.Collections.Generic;

namespace com.alvirel.ee.util.collections
{
    /// <summary>
    /// A list that offers efficient easy access and manipulation methods at the head (front) and tail (back). These methods let a
    /// LinkedList be used as a queue, a deque, or a stack.
    /// </summary>
    public interface ILinkedList<E> : IList<E>, Queue<E>
    {

        /// <summary>
        /// Puts the specified element to the front (head) of the deque.
        /// </summary>
        /// <param name="elem"> the element to add. </param>
        void addFirst(E elem);

        /// <summary>
        /// getLast and removeLast work on the tail, addFirst on the head.
        /// </summary>
        E getLast();

        E removeLast();
    }
}
