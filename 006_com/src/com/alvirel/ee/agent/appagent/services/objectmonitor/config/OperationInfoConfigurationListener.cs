using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.objectmonitor.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config
{

	public class OperationInfoConfigurationListener : IServiceConfigListener
	{
		private IAgentOperationsManager agentOperationsManager;

		// Keep track of the time stamp associated with this request so that the next time we
		// request server config data, it will only update if there is something new since
		// this timestamp.
		private long lastUpdateTime = -1L;

		public OperationInfoConfigurationListener(IAgentOperationsManager opsMgr)
		{
				agentOperationsManager = opsMgr;
		}

		public virtual void setLastUpdatedServiceConfiguration(py appAgentConfigRequest)
		{
			// must be a time stamp of -1 to ensure agent reports all configuration data
			if (appAgentConfigRequest.w())
			{
				// -1 asks for the full configuration, so the stored timestamp and the operations
				// status are not sent in this case.
				appAgentConfigRequest.r(-1L);
				return;
			}
			// Sending the last seen timestamp means the next reply only carries changes made after
			// it.
			appAgentConfigRequest.r(lastUpdateTime);
			appAgentConfigRequest.x(agentOperationsManager.getOperationsStatusUpdate());
		}

		public virtual void serviceConfigChanged(py serviceConfigData)
		{
			// update has no other information lets go
			object serviceConfigJavaAgent = serviceConfigData.vk();
			
				// No agent data means nothing changed, but the timestamp is still advanced so the
				// same point is not asked for again.
				if (serviceConfigJavaAgent == null)
				{
					lastUpdateTime = serviceConfigData.vh();
					return;
				}

			ICollection<AppAgentOperation> newlyActiveOperations = ((jq) serviceConfigJavaAgent).uo();
			ICollection<long?> canceledOperations = ((jq) serviceConfigJavaAgent).uu();
			// New and cancelled operations are passed on only when present, so empty collections
			// make no call.
			if (newlyActiveOperations.Count > 0)
			{
				agentOperationsManager.addOperations(newlyActiveOperations);
			}
			if (canceledOperations.Count > 0)
			{
				agentOperationsManager.cancelOperations(canceledOperations);
			}

			// The timestamp is updated last, after operations are handed on.
			lastUpdateTime = serviceConfigData.vh();
		}
	}

}
