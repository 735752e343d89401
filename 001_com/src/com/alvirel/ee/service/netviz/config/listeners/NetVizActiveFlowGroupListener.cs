/*
 * Adds the ids of active flow groups to the outgoing controller configuration request. The flow
 * group manager is fetched from the collector service once, at construction. On each
 * updateConfigRequest call, the manager's active set is drained and attached only if the service
 * supports the manager's controller version. Responses are ignored.
 */
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.netviz.config.listeners
{
	public class NetVizActiveFlowGroupListener : INetVizConfigRefreshListener
	{
		public NetVizActiveFlowGroupListener(INetVizCollectorService netVizService)
		{
			this.netVizService = netVizService;
			activeFlowGroupManager = netVizService.getActiveFlowGroupManager();
		}

		public virtual NetVizActiveFlowGroupManager getNetVizActiveFlowGroupManager()
		{
			return activeFlowGroupManager;
		}

		public virtual void updateConfigRequest(INetVizControllerConfigurationRequest request)
		{
			// On an unsupported controller version the method returns before drainActiveFlowGroups
			// is called, so this call leaves the manager's ids untouched.
			if (!netVizService.supportsControllerVersion(activeFlowGroupManager.getSupportedControllerVersion()))
			{
				NetVizActiveFlowGroupListener.log.Debug("NetViz: Sending active flowgroup ids is not supported with current controller version");
				return;
			}
			ADConcurrentHashSet<long?> adconcurrentHashSet = activeFlowGroupManager.drainActiveFlowGroups();
			// The drained set is attached only when it is non-null and non-empty; otherwise the
			// request is left unchanged.
			if (adconcurrentHashSet != null && adconcurrentHashSet.Count != 0)
			{
				request.setActiveFlowGroupRequests(adconcurrentHashSet);
				if (NetVizActiveFlowGroupListener.log.IsDebugEnabled)
				{
					NetVizActiveFlowGroupListener.log.Debug($"NetViz: sending active flowgroups : [{adconcurrentHashSet}] to controller ");
					return;
				}
			}
			else
			{
				NetVizActiveFlowGroupListener.log.Debug("NetViz: no active flowgroups to send to controller.");
			}
		}

		public virtual void processConfigResponse(INetVizControllerConfigurationRequest response)
		{
		}

		private static readonly ILogger log = new LazyLogger(string.Concat(LogUtils.LOG_CONTEXT, "NetVizFlowGroupsRegistrar"));

		private NetVizActiveFlowGroupManager activeFlowGroupManager;

		private INetVizCollectorService netVizService;
	}
}
