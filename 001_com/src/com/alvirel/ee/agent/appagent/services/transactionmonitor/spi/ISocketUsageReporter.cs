/*
 * Exposes socket read and write statistics, with counts as int and times and byte totals as long;
 * areStatsAvailable reports whether these figures are available.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
    public interface ISocketUsageReporter
    {
        int getNumSocketReads();
        long getSocketReadTime();
        long getSocketReadBytes();
        int getNumSocketWrites();
        long getSocketWriteTime();
        long getSocketWriteBytes();
        bool areStatsAvailable();
    }
}
