namespace com.alvirel.ee.util.spi
{
    /// <summary>
    /// Obfuscated name of the AtomicLong interface: bg get, vq set.
    /// </summary>
    public interface cg : IAgentAtomicLong
    {
        long bg();

        void vq(long value);
    }
}
