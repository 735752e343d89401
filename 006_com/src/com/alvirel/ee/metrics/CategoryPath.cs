/*
 * A linked list of category links, adding a Java-style get(index) over the indexer.
 */
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.metrics
{
    internal class CategoryPath : LinkedListImpl<CategoryLink>
    {
        public virtual CategoryLink get(int index)
        {
            return this[index];
        }
    }
}
