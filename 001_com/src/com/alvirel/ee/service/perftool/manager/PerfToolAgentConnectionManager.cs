/*
 * After the base connection manager initializes, its agent request runner is replaced by a
 * PerfToolAgentRequestTaskRunner built from the configuration channel's application id and the
 * service's flow-group registry.
 */
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.service.netviz.rest.agent;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.perftool;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.perftool.manager
{
	using LazyLogger = AlviRel.Log.LazyLogger;
	using ILogger = AlviRel.Log.ILogger;

	public class PerfToolAgentConnectionManager : NetVizAgentConnectionManager
	{

		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "PerfToolAgentConnectionManager");
		public PerfToolAgentConnectionManager(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties) : base(netVizService, serviceProperties)
		{
		}

		protected internal virtual void init(ADMap<string, string> serviceProperties)
		{
			base.init(serviceProperties);
			// The cast throws InvalidCastException for another registry type;
			// PerfToolSocketCollectorService.initManagers builds a NetVizFlowGroupRegistry.
			agentRequestTaskRunner = new PerfToolAgentRequestTaskRunner(System.Convert.ToInt64(netVizService.getConfigChannel().getApplicationID()), (NetVizFlowGroupRegistry)netVizService.getFlowGroupRegistry());
		}
	}
}
