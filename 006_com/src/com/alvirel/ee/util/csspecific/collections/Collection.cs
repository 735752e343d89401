using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Java's Collection in the agent's collection namespace; the agent's sets (ADHashSet, no) are
    /// collections.
    /// </summary>
    public interface Collection<T> : ICollection<T>
    {
    }
}
