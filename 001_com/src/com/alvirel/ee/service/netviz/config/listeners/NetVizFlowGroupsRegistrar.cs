/*
 * Carries flow group registrations between the flow group registry and the controller. Each
 * outgoing request receives the registry's drained pending registration requests, if there are
 * any. Each response's registration result is handed back to the registry for processing.
 */
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.metadata;

namespace com.alvirel.ee.service.netviz.config.listeners
{
	public class NetVizFlowGroupsRegistrar : INetVizConfigRefreshListener
	{
		public NetVizFlowGroupsRegistrar(INetVizFlowGroupRegistry flowGroupRegistry)
		{
			this.flowGroupRegistry = flowGroupRegistry;
		}

		public virtual void updateConfigRequest(INetVizControllerConfigurationRequest request)
		{
			ADConcurrentHashSet<FlowGroupsRegistrationRequest> adconcurrentHashSet = flowGroupRegistry.drainPendingRegistrationRequests();
			// A null or empty drain leaves the request without registration requests.
			if (adconcurrentHashSet != null && adconcurrentHashSet.Count != 0)
			{
				request.setFlowGroupsRegistrationRequests(adconcurrentHashSet);
				// The set is formatted into a string only when debug logging is on.
				if (NetVizFlowGroupsRegistrar.log.IsDebugEnabled)
				{
					NetVizFlowGroupsRegistrar.log.Debug(string.Format("NetViz: sending registration requests [{0}]", adconcurrentHashSet));
					return;
				}
			}
			else
			{
				NetVizFlowGroupsRegistrar.log.Debug("NetViz: no registration requests pending...");
			}
		}

		public virtual void processConfigResponse(INetVizControllerConfigurationRequest response)
		{
			FlowGroupsRegistrationResponse flowGroupsRegistrationsResponse = response.getFlowGroupsRegistrationsResponse();
			// A response without a registration result is only logged, and the registry is not
			// called.
			if (flowGroupsRegistrationsResponse != null)
			{
				if (NetVizFlowGroupsRegistrar.log.IsDebugEnabled)
				{
					NetVizFlowGroupsRegistrar.log.Debug(string.Format("NetViz: processing flow groups registration response [{0}] from controller", flowGroupsRegistrationsResponse));
				}
				flowGroupRegistry.processRegistrationResponse(flowGroupsRegistrationsResponse);
				return;
			}
			NetVizFlowGroupsRegistrar.log.Debug("NetViz: no flow groups response");
		}

		private static readonly ILogger log = new LazyLogger(string.Concat(LogUtils.LOG_CONTEXT, "NetVizFlowGroupsRegistrar"));

		/// <summary>
		/// Declared internal, so other code in the same assembly can reach the registry.
		/// </summary>
		internal INetVizFlowGroupRegistry flowGroupRegistry;
	}
}
