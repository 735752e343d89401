/*
 * Defines a List subtype and an ADConcurrentLinkedQueue subtype whose constructors take an int and
 * call the parameterless base constructor; all other behavior is inherited.
 */
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.util.shared.bounded.collections
{
    internal class SharedBoundedArrayList<T> : List<T>
    {
        public SharedBoundedArrayList(int upperLimit) : base()
        {
        }
    }

    internal class SharedBoundedConcurrentLinkedQueue<T> : ADConcurrentLinkedQueue<T>
    {
        public SharedBoundedConcurrentLinkedQueue(int upperLimit) : base()
        {
        }
    }
}
