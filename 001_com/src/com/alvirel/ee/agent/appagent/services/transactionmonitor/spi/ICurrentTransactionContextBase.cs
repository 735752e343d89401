/*
 * Extends the boot transaction context with an activity name and snapshot access.
 * isSnapshotEnabled sits beside getISnapshot so callers can check it first.
 */
using com.alvirel.ee.agent.appagent.boot.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.snapshot.spi;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
    public interface ICurrentTransactionContextBase : IBootTransactionContext
    {
        bool isSnapshotEnabled();

        ISnapshot getISnapshot();

        string getActivityName();
    }
}
