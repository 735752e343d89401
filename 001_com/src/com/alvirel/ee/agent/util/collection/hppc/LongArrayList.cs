/*
 * A List of long with a lowercase add that calls Add, and a ToString that prints, for example, 1
 * and 2 as "[1, 2]".
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.util.collection.hppc
{
    /// <summary>
    /// A growable list of longs.
    /// </summary>
    public class LongArrayList : List<long>
    {
        public virtual void add(long e1)
        {
            Add(e1);
        }

        public override string ToString()
        {
            return "[" + string.Join(", ", this) + "]";
        }
    }
}
