/*
 * Common contract for operation services. filter and addOperations each take and return
 * AppAgentOperation collections, cancellation works by nullable long IDs, and status updates come
 * back as an ID-to-status map. Hot enable and disable are also included.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
    public interface IAgentOperationService
    {
        ICollection<AppAgentOperation> filter(ICollection<AppAgentOperation> list);

	    void hotEnable();
	
	    void hotDisable();
	
	    ICollection<AppAgentOperation> addOperations(ICollection<AppAgentOperation> operations);
	
	    void cancelOperations(ICollection<long?> cancelOperationForAddIds);
	
	    ADMap<long?, AppAgentOperationStatus?> getOperationStatusUpdates();
    }
}
