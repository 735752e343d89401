/*
 * Exposes the base AgentAtomicBooleanImpl's get and set under capitalized names; both constructors
 * only forward to the base constructors.
 */
namespace com.alvirel.ee.util.csspecific.atomic
{
    internal class AtomicBoolean : AgentAtomicBooleanImpl
    {
        public AtomicBoolean()
        {
        }

        public AtomicBoolean(bool initialValue) : base(initialValue)
        {
        }

        public bool Get()
        {
            return get();
        }

        public void Set(bool value)
        {
            set(value);
        }
    }
}
