namespace com.alvirel.ee.util.csspecific.atomic
{
    internal class IntegerAdder : AgentAtomicIntegerImpl
    {
        public IntegerAdder(int initialValue) : base(initialValue)
        {
        }

        /// <summary>
        /// Sets update only while the value still equals expect; false when another thread won.
        /// </summary>
        public bool compareAndSwap(int expect, int update)
        {
            return compareAndSet(expect, update);
        }
    }
}
