/*
 * Reports the network agent's identity and settings to the controller and handles its
 * registration. updateConfigRequest reads agent info and flags the request for registration when
 * needed. It also starts or stops the app-assist manager, shifts the install and start times by
 * the controller time skew, and records the DMM mode. processConfigResponse stores the id the
 * controller assigned and sends a REGISTRATION_RESPONSE action to the agent. It also saves the
 * controller's registration and agent-info flags, which the next updateConfigRequest reads.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.dto;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.rest.agent;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.system;
using com.alvirel.netviz.api.dto.agentconfig;

namespace com.alvirel.ee.service.netviz.config.listeners
{
	public class NetVizAgentRegistrar : INetVizConfigRefreshListener
	{
		public NetVizAgentRegistrar(INetVizCollectorService netVizService)
		{
			this.netVizService = netVizService;
			agentConfigChannel = netVizService.getConfigChannel();
			timeSkewHandler = agentConfigChannel.getSkewHandler();
		}

		public virtual void updateConfigRequest(INetVizControllerConfigurationRequest netvizRequest)
		{
			if (isRegistrationRequestedByController || isAgentInfoRequestedByController)
			{
				// When the controller asked for registration or agent info, zero replaces the
				// last-success time passed to getAgentInfo.
				lastModifiedTimestampInMiliSecs = 0L;
			}
			NetVizAgentInfoResponse agentInfo = netVizService.getAsyncNetworkAgentRequest().getAgentInfo(new long?(lastModifiedTimestampInMiliSecs));
			// A null result skips the whole update, including the timestamp refresh, so the next
			// call passes the same timestamp again.
			if (agentInfo != null)
			{
				NetVizAgent netVizAgent = agentInfo.toNetVizAgentDTO();
				if (isRegistrationRequestedByController || isRegistrationRequired(netVizAgent))
				{
					// The agent id goes out as -1 with the registration flag set, and the
					// controller's registration request is consumed here.
					netVizAgent.setId(-1L);
					netvizRequest.setRegistrationRequest(true);
					isRegistrationRequestedByController = false;
				}
				else
				{
					netVizService.setAgentId(netVizAgent.getId());
				}
				// App-assist is started only in netlib mode with a non-null channel URL. A
				// netlib-mode agent without a URL leaves the manager as it is.
				if (agentInfo.isNetlibMode())
				{
					string appAssistChannelUrl = agentInfo.getAppAssistChannelUrl();
					if (appAssistChannelUrl != null)
					{
						netVizService.startAppAssistManager(appAssistChannelUrl);
					}
				}
				else
				{
					netVizService.stopAppAssistManager();
				}
				// handleTimeSkew works in seconds. For example, 1000 s becomes 1 000 000 ms, is
				// adjusted by the skew handler, and is divided back by 1000, dropping any
				// sub-second part.
				netVizAgent.setInstallTime(handleTimeSkew(netVizAgent.getInstallTime()));
				netVizAgent.setLastStart(handleTimeSkew(netVizAgent.getLastStart()));
				netvizRequest.setAgentInfo(netVizAgent);
				netVizService.setDmmMode(netVizAgent.getNetVizDmmMode());
				isAgentInfoRequestedByController = false;
				if (NetVizAgentRegistrar.log.IsDebugEnabled)
				{
					NetVizAgentRegistrar.log.Debug($"NetViz: NetViz Agent DMM is updated to {netVizService.getDmmMode().ToString()} ");
				}
				// Set only after a successful read; it becomes the timestamp for the next
				// getAgentInfo call.
				lastModifiedTimestampInMiliSecs = ClockUtils.getCurrentTime();
			}
		}

		public virtual void processConfigResponse(INetVizControllerConfigurationRequest response)
		{
			NetVizAgentConfiguration agentConfiguration = response.getAgentConfiguration();
			long agentId = response.getAgentId();
			// Only a positive id counts as a completed registration. The agent is then told its
			// id, and also its state and DMM mode when the response carries a configuration.
			if (agentId > 0L)
			{
				NetVizAgentRegistrar.log.Info($"NetViz: NetViz agent successfully registered with controller with id={agentId:D} ");
				NetVizAgentConfigAction netVizAgentConfigAction = new NetVizAgentConfigAction();
				netVizAgentConfigAction.setConfigurationActionType(NetVizAgentConfigActionType.REGISTRATION_RESPONSE);
				netVizAgentConfigAction.setAgentId(agentId);
				if (agentConfiguration != null)
				{
					netVizAgentConfigAction.setAgentState(agentConfiguration.getState());
					netVizAgentConfigAction.setNetVizDmmMode(agentConfiguration.getNetVizDmmMode());
				}
				netVizService.getAsyncNetworkAgentRequest().configureAgent(netVizAgentConfigAction, appNodePid);
				netVizService.setAgentId(agentId);
			}
			// Both flags are overwritten on each response, not accumulated.
			isRegistrationRequestedByController = response.isRegistrationRequired();
			isAgentInfoRequestedByController = response.isAgentInfoRequest();
		}

		private bool isRegistrationRequired(NetVizAgent agentInfo)
		{
			// True when either the reported id or the service's stored id is zero or negative.
			if (agentInfo.getId() <= 0L || netVizService.getAgentId() <= 0L)
			{
				return true;
			}
			return false;
		}

		private long handleTimeSkew(long timeInSecs)
		{
			long timeInMillis = timeInSecs * 1000L;
			long adjustedTimeInMillis = timeSkewHandler.adjustWithSkew(timeInMillis);
			return adjustedTimeInMillis / 1000L;
		}

		private static readonly ILogger log = new LazyLogger(string.Concat(LogUtils.LOG_CONTEXT, "NetVizAgentRegistrar"));

		protected internal readonly INetVizCollectorService netVizService;

		private readonly IConfigurationChannel agentConfigChannel;

		private IControllerTimeSkewHandler timeSkewHandler;

		protected internal long lastModifiedTimestampInMiliSecs;

		private bool isRegistrationRequestedByController;

		private bool isAgentInfoRequestedByController;

		private readonly string appNodePid = SystemUtils.getVMPID(log);
	}
}
