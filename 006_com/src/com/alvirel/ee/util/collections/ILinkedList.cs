/*
 * A list that is also a queue, adding front insertion and last-element access and removal.
 */
using System.Collections.Generic;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.collections
{
	public interface ILinkedList<E> : IList<E>, AlviRel.Utils.Collections.Queue<E>
    {
		void addFirst(E elem);

		E getLast();

		E removeLast();
	}
}
