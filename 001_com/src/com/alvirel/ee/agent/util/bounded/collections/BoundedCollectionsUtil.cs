/*
 * Returns a new, empty List<T> on each call; upperLimit, serviceName and propertyName have no
 * effect on it.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    public class BoundedCollectionsUtil
    {
        public static IList<T> createBoundedConcurrentLinkedQueue<T>(int upperLimit, string serviceName, string propertyName)
        {
            return new List<T>();
        }
    }
}
