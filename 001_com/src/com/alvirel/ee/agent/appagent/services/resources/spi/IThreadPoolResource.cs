/*
 * Resource that also accepts time spent for a given btId.
 */
namespace com.alvirel.ee.agent.appagent.services.resources.spi
{
    public interface IThreadPoolResource : IResource
    {
        void incrementTimeBTRunningOn(long btId, long timeSpent);
    }
}
