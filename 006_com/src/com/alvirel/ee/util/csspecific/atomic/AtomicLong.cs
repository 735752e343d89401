/*
 * Exposes AgentAtomicLongImpl's get and set under capitalized names; both constructors forward
 * straight to the base.
 */
namespace com.alvirel.ee.util.csspecific.atomic
{
    internal class AtomicLong : AgentAtomicLongImpl
    {
        public AtomicLong()
        {
        }

        public AtomicLong(long initialValue) : base(initialValue)
        {
        }

        public long Get()
        {
            return get();
        }

        public void Set(long value)
        {
            set(value);
        }
    }
}
