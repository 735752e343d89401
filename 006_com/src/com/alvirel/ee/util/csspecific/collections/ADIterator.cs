using System;
using System.Collections.Generic;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.csspecific.collections {

    /*
       Simple Iterator implementation wrapping .NET Enumerator
    */

    public class ADIterator<K> : Iterator<K> {
        protected readonly Iterator<K> it;

        /// <summary>
        /// Constructor accepts Java iterable
        /// </summary>
        public ADIterator(Iterable<K> iterable) {
            this.it = iterable.iterator();
        }

        /// <summary>
        /// Constructor accepts Java iterator
        /// </summary>
        public ADIterator(Iterator<K> it) {
            this.it = it;
        }

        /// <summary>
        /// Constructor accepts .NET enumerator
        /// </summary>
        public ADIterator(IEnumerator<K> enumerator) {
            this.it = new _FromEnumerator(enumerator);
        }

        /// <summary>
        /// Constructor accepts .NET iterable
        /// </summary>
        public ADIterator(IEnumerable<K> enumerable) {
            // The enumerable's enumerator is taken once here, so this iterator sees a single pass
            // over it.
            this.it = new _FromEnumerator(enumerable.GetEnumerator());
        }

        public virtual bool hasNext() {
            return it.hasNext();
        }

        public virtual K next() {
            return it.next();
        }

        /// <summary>
        /// Adapts a .NET enumerator, which is positioned before its first element, to the
        /// Java-style contract where hasNext must answer without consuming anything.
        /// </summary>
        private class _FromEnumerator : Iterator<K> {
            private IEnumerator<K> enumerator;

            // cache result of first call to moveNext, since IEnumerator.HasMoreResults
            // is semantically different than Iterator.HasMore
            private bool moveNextResult;

            public _FromEnumerator(IEnumerator<K> enumerator) {
                this.enumerator = enumerator;
                // Advances once up front so hasNext can report availability; an empty source makes
                // hasNext false from the start.
                moveNextResult = enumerator.MoveNext();
            }

            public bool hasNext() {
                return moveNextResult;
            }

            public K next() {
                if (!moveNextResult) {
                    throw new InvalidOperationException("No more elements in iterator");
                }
                K retval = enumerator.Current;  // get this result for first call
                // Moving ahead only after reading Current keeps hasNext correct for the following
                // call.
                moveNextResult = enumerator.MoveNext(); // precompute future result
                return retval;
            }
        }
    }
}
