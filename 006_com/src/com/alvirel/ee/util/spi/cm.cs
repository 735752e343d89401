namespace com.alvirel.ee.util.spi
{
    /// <summary>
    /// Obfuscated name of the AtomicInteger interface: vh set.
    /// </summary>
    public interface cm : AtomicInteger
    {
        void vh(int value);
    }
}
