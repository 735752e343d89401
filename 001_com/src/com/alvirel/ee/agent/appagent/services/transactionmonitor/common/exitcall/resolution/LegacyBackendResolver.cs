/*
 * Handles the standard-profile message format, in which the controller sends a binary IP
 * configuration and a timestamp. updateAppAgentConfigurationRequest reports the timestamp stored
 * by serviceConfigChanged, or -1 when a full update is requested. transform flattens the nested
 * component-to-backend resolution data into resolved exit calls with tracker mappings. Deleted
 * backends taken from the response are always added to the removal set.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;

using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution
{
	/// <summary>
	/// LegacyBackendResolver processes the Backend Call data of Standard Profile
	/// </summary>
	public class LegacyBackendResolver : ABackendResolverStrategy
	{
		public static readonly ILogger logger = new LazyLogger("com.alvirel.tm.LegacyBackendResolver");

		/// <summary>
		/// @param exitCallRegistry
		/// </summary>
		public LegacyBackendResolver(ExitCallRegistry exitCallRegistry) : base(exitCallRegistry) { }


		/// <summary>
		///  Returns the Type of Strategy handled
		/// </summary>
		public override string getDescription()
		{
			return "[ LegacyBackendResolver ]";
		}

		/// <summary>
		/// @return logger
		/// </summary>
		protected internal override ILogger getLogger()
		{
			return logger;
		}
		/// <summary>
		/// returns true, if the AppAgentConfigurationRequest response contains the IPConfigurationResponse
		/// (legacy style message)
		/// </summary>
		/// <param name="response"> </param>
		public override bool isApplicable(IAppAgentConfigurationRequest response)
		{
			// Applies when a binary IP config is present, or else when the deleted entities hold a
			// non-empty BACKEND set.
			if (response.getBinaryIPConfig() != null)
			{
				return true;
			}

			ADMap<string, ADHashSet<long?>> deletedEntities = response.getDeletedEntities();
			if (deletedEntities == null)
			{
				return false;
			}

			ADHashSet<long?> deletedBackends = deletedEntities.get(EntityType.BACKEND.ToString());
			if (deletedBackends == null || deletedBackends.isEmpty())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// @see string updateAppAgentConfigurationData()
		/// </summary>
		public override void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest request)
		{
			if (request.isFullConfigUpdateRequested())
			{
				// -1 is sent in place of the stored timestamp whenever a full configuration update
				// is requested.
				request.setIPConfigurationTimeStamp(-1L);
				return;
			}

			// This is the timestamp saved by serviceConfigChanged from the last binary IP config
			// received.
			long localTimestamp = exitCallRegistry.getControllerConfigTimestamp();
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Setting timestamp for appagent configuration request - IP Config[{localTimestamp}]");
			}

			request.setIPConfigurationTimeStamp(localTimestamp);
		}

		/// <summary>
		/// update the the controller timestamp in agent if the app agent response has a non-zero timestamp.
		/// @see void serviceConfigChanged(IAppAgentConfigurationRequest response)
		/// </summary>
		public override void serviceConfigChanged(IAppAgentConfigurationRequest response)
		{
			// The base handling runs first; the stored timestamp changes only when the response
			// carries a binary IP config.
			base.serviceConfigChanged(response);

			MachinesIPPortConfig newConfig = response.getBinaryIPConfig();
			if (newConfig != null)
			{
				exitCallRegistry.setControllerConfigTimestamp(newConfig.getTimestamp());
			}
		}

		/// <summary>
		/// @see AgentExitInfo transform(IAppAgentConfigurationRequest response)
		/// </summary>
		public override AgentExitInfo transform(IAppAgentConfigurationRequest response)
		{
			MachinesIPPortConfig config = response.getBinaryIPConfig();
			ResolvedExitInfo resolvedExitInfo = null;
			if (config != null)
			{
				resolvedExitInfo = new ResolvedExitInfo();
				// The outer key is the component id and the inner key is the unresolved backend
				// id; each backend holds an array of node resolution infos.
				ADMap<long?, ADMap<long?, NodeResolutionInfo[]>> componentIdVsUnresolvedIdVsInfo = config.getComponentIdVsUnresolvedIdVsResolutionInfo();
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Node resolution info: {componentIdVsUnresolvedIdVsInfo}");
				}

				if (componentIdVsUnresolvedIdVsInfo != null)
				{
					foreach (long? componentId in componentIdVsUnresolvedIdVsInfo.Keys)
					{
						ADMap<long?, NodeResolutionInfo[]> unresolvedIdVsInfo = componentIdVsUnresolvedIdVsInfo.get(componentId);

						foreach (long? unresolvedId in unresolvedIdVsInfo.Keys)
						{
							NodeResolutionInfo[] nodeResolutionInfoArray = unresolvedIdVsInfo.get(unresolvedId);
							// Example: {7: {42: [a, b]}} yields two exit call infos, built from a
							// and b, both mapped to component 7 with backend 42. Both are also
							// added to the previously-unresolved set, and each gets a tracker
							// mapping.
							foreach (NodeResolutionInfo nodeResolutionInfo in nodeResolutionInfoArray)
							{
								ADMap<string, string> properties = NameValuePair.convertNameValuePairsToMap(nodeResolutionInfo.getProperties());
								ExitCallInfo exitCallInfo = new ExitCallInfo(nodeResolutionInfo.getExitPointType(), properties);
								exitCallInfo.setExitPointSubtype(nodeResolutionInfo.getExitPointSubtype());
								ADLong componentADLong = new ADLong(componentId);
								ADLong backendADLong = new ADLong(unresolvedId);
								resolvedExitInfo.getResolvedExitCallVsExitComponent().put(exitCallInfo, new ExitComponent(componentADLong, backendADLong));
								addExitTrackerMapping(resolvedExitInfo, componentADLong, backendADLong, false);
								resolvedExitInfo.getPreviouslyUnresolvedExitCallInfoSet().add(exitCallInfo);
							}
						}
					}
				}
			}

			// With no binary config, resolvedExitInfo stays null, but the AgentExitInfo still
			// carries the backend deletions.
			AgentExitInfo agentExitInfo = new AgentExitInfo(resolvedExitInfo);
			ISet<long?> backendsToBeRemoved = getDeletedBackendSet(response);
			agentExitInfo.getBackendsToRemove().addAll(backendsToBeRemoved);
			return agentExitInfo;
		}
	}

}
