/*
 * Only an AgentAtomicLongImpl built from a starting value; adds no members.
 */
namespace com.alvirel.ee.util.csspecific.atomic
{
    internal class LongAdder : AgentAtomicLongImpl
    {
        public LongAdder(long initialValue) : base(initialValue)
        {
        }
    }
}
