namespace com.alvirel.ee.util.spi
{
    /// <summary>
    /// Obfuscated name of the AtomicLong interface: ba get, vt set.
    /// </summary>
    public interface cl : IAgentAtomicLong
    {
        long ba();

        void vt(long value);
    }
}
