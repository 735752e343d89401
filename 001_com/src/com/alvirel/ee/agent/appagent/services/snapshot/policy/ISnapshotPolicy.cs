/*
 * A snapshot policy reports its nullable SnapshotPolicy name, is configured from BTConfigurations,
 * and returns a SnapshotTrigger for a transaction context and registered transaction ID.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.rest.controller.request;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
    public interface ISnapshotPolicy
    {
        SnapshotPolicy? getName();

	    void configure(BTConfigurations policyConfig);
	
	    SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long registeredTransactionId);
    }
}
