/*
 * Copies the elements of a concurrent linked queue into a list by delegating to the queue's own
 * addAllTo method.
 */
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.commonservices.eventgeneration
{
    internal class EventGenerationServiceHelper
    {
        internal static void addToList<T>(List<T> destination, ADConcurrentLinkedQueue<T> source)
        {
            source.addAllTo(destination);
        }
    }
}
