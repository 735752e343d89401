/*
 * Passes the flow group ids that the controller reports as deleted to the flow group registry.
 * Nothing is added to outgoing requests. Each response's id collection goes to
 * processDeletedFlowGroupIds unless it is null or empty.
 */
using System.Collections;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metadata;

namespace com.alvirel.ee.service.netviz.config.listeners
{
	public class NetVizDeletedFlowGroupListener : INetVizConfigRefreshListener
	{
		public NetVizDeletedFlowGroupListener(INetVizFlowGroupRegistry flowGroupRegistry)
		{
			this.flowGroupRegistry = flowGroupRegistry;
		}

		public virtual void updateConfigRequest(INetVizControllerConfigurationRequest request)
		{
		}

		public virtual void processConfigResponse(INetVizControllerConfigurationRequest response)
		{
			ICollection<long?> deletedFlowGroupIds = response.getDeletedFlowGroupIds();
			// A null or empty collection is only logged, and the registry is not called.
			if (deletedFlowGroupIds == null || deletedFlowGroupIds.Count == 0)
			{
				NetVizDeletedFlowGroupListener.log.Debug("NetViz: No flowgroups deleted");
				return;
			}
			// The id list is formatted into the message only when debug logging is on.
			if (NetVizDeletedFlowGroupListener.log.IsDebugEnabled)
			{
				NetVizDeletedFlowGroupListener.log.Debug($"NetViz: processing deleted flowGroupIds {deletedFlowGroupIds} received from controller");
			}
			flowGroupRegistry.processDeletedFlowGroupIds(deletedFlowGroupIds);
		}

		private static readonly ILogger log = new LazyLogger(string.Concat(LogUtils.LOG_CONTEXT, "NetVizDeletedFlowGroupListener"));

		private INetVizFlowGroupRegistry flowGroupRegistry;
	}
}
