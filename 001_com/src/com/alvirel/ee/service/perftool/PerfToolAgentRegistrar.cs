/*
 * Passes each configuration response to the base registrar, then copies a positive agent id onto
 * the agent info held by the service's asynchronous agent request.
 */
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.service.netviz.config.listeners;
using com.alvirel.ee.service.netviz.service;

namespace com.alvirel.ee.service.perftool
{
	public class PerfToolAgentRegistrar : NetVizAgentRegistrar
	{
		public PerfToolAgentRegistrar(INetVizCollectorService netVizService) : base(netVizService)
		{
		}

		public override void processConfigResponse(INetVizControllerConfigurationRequest response)
		{
			base.processConfigResponse(response);
			// Zero or negative ids leave the stored id untouched.
			if (response.getAgentId() > 0L)
			{
				netVizService.getAsyncNetworkAgentRequest().getAgentInfo(lastModifiedTimestampInMiliSecs).setId(response.getAgentId());
			}
		}
	}
}
