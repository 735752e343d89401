using System.Collections.Generic;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.util.collection.hppc
{
    /// <summary>
    /// A growable list of ints.
    /// </summary>
    public class IntArrayList : List<int>
    {
        public virtual void add(int e1)
        {
            Add(e1);
        }

        /// <summary>
        /// The elements as "[a, b]", each cut to maxLength.
        /// </summary>
        public virtual string ToString(int maxLength)
        {
            return ArrayUtils.objectArrayListToString(this, maxLength);
        }

        public override string ToString()
        {
            return "[" + string.Join(", ", this) + "]";
        }
    }
}
