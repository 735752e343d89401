/*
 * Adapts AgentAtomicIntegerImpl to the spi AtomicInteger interface by exposing its set and
 * getAndIncrement under capitalized names; construction only forwards to the base.
 */
namespace com.alvirel.ee.util.csspecific.atomic
{
    internal class AtomicInteger : AgentAtomicIntegerImpl, com.alvirel.ee.util.spi.AtomicInteger
    {
        public AtomicInteger()
        {
        }

        public AtomicInteger(int initialValue) : base(initialValue)
        {
        }

        public void Set(int value)
        {
            set(value);
        }

        public int GetAndIncrement()
        {
            return getAndIncrement();
        }
    }
}
