using System;
using System.Collections;

namespace com.alvirel.ee.util.collections {

    /// <summary>
    /// LIFO stack on an ArrayList with the top at the end, so push and pop run in constant
    /// amortised time.
    /// </summary>
    public class ArrayStack {
        private readonly ArrayList _stack;
        /// <summary>
        /// Creates an empty stack.
        /// </summary>
        public ArrayStack() {
            _stack = new ArrayList();
        }

        /// <summary>
        /// Creates a new Stack with the specified initial capacity.
        /// </summary>
        public ArrayStack(int initialSize) {
            _stack = new ArrayList(initialSize);
        }

        /// <summary>
        /// Number of items on the stack.
        /// </summary>
        public int Count {
            get { return _stack.Count; }
        }

        /// <summary>
        /// Returns true if the item stack is empty.
        /// </summary>
        public virtual bool isEmpty() {
            return empty();
        }
        /// <summary>
        /// The same test as isEmpty, kept under both Java names.
        /// </summary>
        public virtual bool empty() {
            return _stack.Count == 0;
        }

        /// <summary>
        /// Gets the object on the top of the stack, without removing it.
        /// </summary>
        /// <returns></returns>
        public virtual object peek() {
            int last = _stack.Count - 1;
            if (last < 0) {
                throw new Exception("empty stack");
            }
            return _stack[last];
        }

        /// <summary>
        /// Counts n items down from the top, where n of 0 is the top; the check fails once n
        /// reaches Count. A negative n makes last exceed the top and the ArrayList indexer throws.
        /// </summary>
        public virtual object peek(int n) {
            int last = _stack.Count - n - 1;
            if (last < 0) {
                throw new Exception("empty stack");
            }
            return _stack[last];
        }

        /// <summary>
        /// Gets and removes the object on the top of the stack.
        /// </summary>
        public virtual object pop() {
            int last = _stack.Count - 1;
            if (last < 0) {
                throw new Exception("empty stack");
            }
            object o = _stack[last];
            // remove it
            _stack.RemoveAt(last);
            return o;
        }

        /// <summary>
        /// Places the specified object on the top of the stack.
        /// </summary>
        public virtual object push(object item) {
            _stack.Add(item);
            return item;
        }

        /// <summary>
        ///  Searches the stack from the top to the bottom
        /// and returns its 1-based position from the top. If the item occurs as an item
        /// in the stack, this method returns the distance from the top of the stack of
        /// the occurrence nearest the top of the stack; thetop item on the stack
        /// is considered to be at distance 1. The equals method is used
        /// to compare item against the items in this stack.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>
        /// 1-based position from the top of the stack where the object is located. If the
        /// object is not found, returns -1.
        /// </returns>
        public virtual int search(object item) {
            // The scan runs from top to bottom so the match nearest the top wins, and a null item
            // matches only null entries.
            int index = _stack.Count - 1;
            int pos = 1;
            while (index >= 0) {
                object o = _stack[index];
                if ((item == null && o == null) ||
                    ((item != null) && item.Equals(o))) {
                    return pos;
                }
                index--;
                pos++;
            }
            // if we fall through, could not find it
            return -1;
        }

        /// <summary>
        /// Returns the object on the top of the stack.
        /// This is just a wrapper to the Java Collection interfaces.
        ///   Do not use this method unless it is absolutely necessary
        /// </summary>
        /// <returns></returns>
        public virtual object get() {
            // Same as peek apart from the exception message.
            int last = _stack.Count - 1;
            if (last < 0) {
                throw new Exception("buffer underflow");
            }
            return _stack[last];
        }

        /// <summary>
        /// Returns and removes the object on the top of the stack.
        ///  This is just a wrapper to the Java Collection interfaces.
        ///  Do not use this method unless it is absolutely necessary
        /// </summary>
        /// <returns></returns>
        public virtual object remove() {
            // Same as pop apart from the exception message.
            int last = _stack.Count - 1;
            if (last < 0) {
                throw new Exception("buffer underflow");
            }
            var o = _stack[last];
            _stack.RemoveAt(last);
            return o;
        }

        public void clear() {
            _stack.Clear();
        }
    }
}
