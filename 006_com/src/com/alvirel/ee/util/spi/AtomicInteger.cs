/*
 * Interface that only extends IAgentAtomicInteger and declares no members.
 */
namespace com.alvirel.ee.util.spi
{
    public interface AtomicInteger : IAgentAtomicInteger
    {
    }
}
