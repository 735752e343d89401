using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.atomic
{
    /// <summary>
    /// Obfuscated name of AtomicLong.
    /// </summary>
    internal class da : AgentAtomicLongImpl, cg
    {
        public long bg()
        {
            return get();
        }

        public void vq(long value)
        {
            set(value);
        }
    }
}
