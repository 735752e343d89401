using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.atomic
{
    /// <summary>
    /// Obfuscated name of AtomicLong, behind the cl interface.
    /// </summary>
    internal class ds : AgentAtomicLongImpl, cl
    {
        public long ba()
        {
            return get();
        }

        public void vt(long value)
        {
            set(value);
        }
    }
}
