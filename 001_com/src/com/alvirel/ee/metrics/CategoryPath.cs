/*
 * Wraps the inherited Add, Count and indexer of a category-link list behind lowercase add, size
 * and get methods.
 */
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.metrics
{
    class CategoryPath : LinkedListImpl<CategoryLink>
    {
        public override bool add(CategoryLink categoryLink)
        {
            Add(categoryLink);
            // Reports success on every call.
            return true;
        }

        public override int size()
        {
            return Count;
        }

        public virtual CategoryLink get(int index)
        {
            return this[index];
        }
    }
}
