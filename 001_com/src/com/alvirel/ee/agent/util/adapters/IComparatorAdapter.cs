using System.Collections.Generic;

namespace com.alvirel.ee.agent.util.adapters
{
    /// <summary>
    /// A Java comparator as the agent ports it: an IComparer of the compared type.
    /// </summary>
    public interface IComparatorAdapter<T> : IComparer<T>
    {
    }
}
