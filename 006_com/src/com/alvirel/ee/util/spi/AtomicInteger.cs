namespace com.alvirel.ee.util.spi
{
    internal interface AtomicInteger : IAgentAtomicInteger
    {
    }
}
