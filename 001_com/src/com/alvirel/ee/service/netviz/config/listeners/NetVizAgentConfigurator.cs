/*
 * Applies configuration actions from the controller to the network agent and reports their outcome
 * on later requests. processConfigResponse sends each action to the agent. Ids of actions still in
 * progress go into one shared set, and final statuses go into a shared map. On the next
 * updateConfigRequest, collectConfigurationStatus polls the agent for the pending ids, moves
 * finished ones into the result, adds the stored final statuses and clears that map. These two
 * collections carry action state from one refresh cycle to the next.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.rest.agent;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.system;
using com.alvirel.netviz.api.dto.agentconfig;

namespace com.alvirel.ee.service.netviz.config.listeners
{
	public class NetVizAgentConfigurator : INetVizConfigRefreshListener
	{
		public NetVizAgentConfigurator(INetVizCollectorService netvizService)
		{
			this.netvizService = netvizService;
		}

		public virtual void updateConfigRequest(INetVizControllerConfigurationRequest netVizRequest)
		{
			ADMap<long?, NetVizAgentConfigActionStatus> actionStatus = collectConfigurationStatus();
			// Nothing is set on the request when no action has a status to report.
			if (actionStatus.Count != 0)
			{
				NetVizAgentConfigurator.log.Info($"NetViz: sending configuration actions status [{actionStatus}] to controller");
				netVizRequest.setConfigActionStatus(actionStatus);
			}
		}

		public virtual void processConfigResponse(INetVizControllerConfigurationRequest response)
		{
			ADMap<NetVizAgentConfigActionType, NetVizAgentConfigAction> agentConfigActions = response.getAgentConfigActions();
			if (agentConfigActions != null && agentConfigActions.Count != 0)
			{
				NetVizAgentConfigurator.log.Info($"NetViz: Received configuration actions {agentConfigActions} from controller");
				// Each action is applied on its own, so an agent failure on one is recorded as
				// FAILURE and does not stop the others.
				foreach (NetVizAgentConfigAction configAction in agentConfigActions.values())
				{
					try
					{
						NetVizAgentConfigActionStatus netVizAgentConfigActionStatus = netvizService.getAsyncNetworkAgentRequest().configureAgent(configAction, appNodePid);
						// INPROGRESS ids are polled again in later cycles; any other state is
						// stored and reported on the next request.
						if (netVizAgentConfigActionStatus.getNetVizAgentConfigActionState().Equals(NetVizAgentConfigActionState.INPROGRESS))
						{
							inprogressConfigActionIds.add(new long?(configAction.getConfigActionId()));
						}
						else
						{
							completedConfigActionStatus.put(new long?(configAction.getConfigActionId()), netVizAgentConfigActionStatus);
						}
					}
					catch (NetVizAgentException ex)
					{
						NetVizAgentConfigurator.log.Warn($"NetViz: error [{ex.Message}] while configuring [{configAction}] agent");
						// The exception text is only logged. The controller receives a fixed error
						// message with FAILURE state under the same action id.
						NetVizAgentConfigActionStatus failureStatus = new NetVizAgentConfigActionStatus();
						failureStatus.setErrorMessage("Failed to apply configuration on netviz-agent");
						failureStatus.setNetVizAgentConfigActionState(new NetVizAgentConfigActionState?(NetVizAgentConfigActionState.FAILURE));
						completedConfigActionStatus.put(new long?(configAction.getConfigActionId()), failureStatus);
					}
				}
			}
		}

		private ADMap<long?, NetVizAgentConfigActionStatus> collectConfigurationStatus()
		{
			ADMap<long?, NetVizAgentConfigActionStatus> actionStatus = new ADHashMap<long?, NetVizAgentConfigActionStatus>();
			try
			{
				// The agent is queried only while some action is pending.
				if (inprogressConfigActionIds.Count != 0)
				{
					ADMap<long?, NetVizAgentConfigActionStatus> netVizConfigStatus = netvizService.getAsyncNetworkAgentRequest().getNetVizConfigStatus(inprogressConfigActionIds);
					using (IEnumerator<long?> enumerator = netVizConfigStatus.Keys.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							long? actionId = enumerator.Current;
							// Ids that have left INPROGRESS are removed from the pending set so
							// they are not polled again.
							if (!netVizConfigStatus.get(actionId).getNetVizAgentConfigActionState().Equals(NetVizAgentConfigActionState.INPROGRESS))
							{
								inprogressConfigActionIds.remove(actionId);
								actionStatus.put(actionId, netVizConfigStatus.get(actionId));
							}
						}
					}
				}
				foreach (long? actionId in completedConfigActionStatus.Keys)
				{
					actionStatus.put(actionId, completedConfigActionStatus.get(actionId));
				}
				// Clearing after the copy means each stored status goes out with a single request.
				// If the agent query throws, this copy and clear are skipped, and the stored
				// statuses wait for a later cycle.
				completedConfigActionStatus.clear();
			}
			catch (NetVizAgentException ex)
			{
				NetVizAgentConfigurator.log.Warn($"NetViz: error [{ex.Message}] while collecting status agent");
			}
			return actionStatus;
		}

		private static readonly ILogger log = new LazyLogger(string.Concat(LogUtils.LOG_CONTEXT, "NetVizAgentConfigurator"));

		private readonly INetVizCollectorService netvizService;

		/// <summary>
		/// Filled by processConfigResponse and emptied by collectConfigurationStatus.
		/// </summary>
		protected internal readonly ADConcurrentSet<long?> inprogressConfigActionIds = new ADConcurrentSet<long?>();

		protected internal readonly ADConcurrentHashMap<long?, NetVizAgentConfigActionStatus> completedConfigActionStatus = new ADConcurrentHashMap<long?, NetVizAgentConfigActionStatus>();

		/// <summary>
		/// Process id of this VM, passed with each configureAgent call.
		/// </summary>
		private readonly string appNodePid = SystemUtils.getVMPID(log);
	}
}
