/*
 * Gives a List the method names of a Java-style linked list and queue. Elements are added at the
 * end, and the queue operations take them from index 0. Because it is array-backed, addFirst,
 * remove and poll shift every remaining element.
 */
using AlviRel.Utils.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.alvirel.ee.util.collections
{
    //Utilizes List;  Using java.List equivalent to impl javas linkedlist interface ( which is a list + deque )
    internal class LinkedListImpl<E> : List<E>, ILinkedList<E>
    {
        public LinkedListImpl() : base() { }


        public virtual E getLast()
        {
            if (this.Count <= 0)
            {
                throw new InvalidOperationException();
            }
            return this[Count - 1];
        }


        public virtual void addFirst(E elem)
        {
            // Inserting at index 0 moves every existing element up one place.
            this.Insert(0, elem);
        }
        public virtual E removeLast()
        {
            E result = getLast();
            RemoveAt(this.Count - 1);
            return result;
        }


        public virtual Iterator<E> iterator()
        {
            throw new NotSupportedException();
        }


        public virtual int size()
        {
            return this.Count;
        }


        public virtual bool isEmpty()
        {
            return Count == 0;
        }

        public virtual bool contains(object o)
        {
            // A null argument fails the is test, so contains(null) returns false even when the
            // list holds a null.
            if (!(o is E))
            {
                return false;
            }

            return Contains((E)o);
        }


        public virtual bool add(E e)
        {
            this.Add(e);
            return true;
        }


        public virtual bool offer(E e)
        {
            return this.add(e);
        }
        public virtual E remove()
        {
            if (isEmpty())
            {
                throw new InvalidOperationException();
            }

            E result = this[0];
            this.RemoveAt(0);
            return result;
        }


        public virtual E poll()
        {
            if (isEmpty())
            {
                // Returns default(E) when empty, which is null for reference types and zero for
                // value types. The caller cannot tell this apart from a stored default value.
                return default(E);
            }

            return this.remove();
        }
        public virtual E element()
        {
            if (this.isEmpty())
                throw new InvalidOperationException();

            return this.peek();
        }


        public virtual E peek()
        {
            if (isEmpty())
            {
                return default(E);
            }

            return this[0];
        }
        public virtual void clear()
        {
            Clear();
        }

        public bool addAll<T1>(ICollection<T1> c) where T1 : E
        {
            // add always returns true, so the result is true exactly when c has at least one
            // element.
            bool modified = false;
            foreach (T1 thing in c)
            {
                E elem = (E)thing;
                if (this.add(elem))
                {
                    modified = true;
                }
            }
            return modified;
        }
    }
}
