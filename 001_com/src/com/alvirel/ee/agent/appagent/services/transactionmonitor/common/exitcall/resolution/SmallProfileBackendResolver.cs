/*
 * Turns the small-profile controller response into an AgentExitInfo. Each listed backend call info
 * is sorted into a tier or node component, a foreign-app component, or the to-be-unresolved map.
 * Ordinary resolution info is processed first, then cross-app info, then federated backends, and
 * the federated step runs only when the monitoring service supports federated correlation.
 * Positive component ids and foreign app ids also get tracker mappings. Backends deleted on the
 * controller are always added to the removal set.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.federation;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution
{
	/// <summary>
	/// SmallProfileBackendResolver processes the Backend Call data of Small Profile
	/// </summary>
	public class SmallProfileBackendResolver : ASizedProfileBackendResolver
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.SmallProfileBackendResolver");
		/// <summary>
		/// Consulted only in transform, to decide whether federated backend resolutions are
		/// processed.
		/// </summary>
		private readonly TransactionMonitoringService tms;

		/// <summary>
		/// @param registry
		/// @param tms
		/// </summary>
		public SmallProfileBackendResolver(ExitCallRegistry registry, TransactionMonitoringService tms) : base(registry)
		{
			this.tms = tms;
		}

		/// <summary>
		///  Returns the Type of Strategy handled
		/// </summary>
		public override string getDescription()
		{
			return "[ SmallProfileBackendResolver ]";
		}

		/// <summary>
		/// @return logger
		/// </summary>
		protected internal override ILogger getLogger()
		{
			return logger;
		}

		/// <summary>
		/// @see bool isApplicable(IAppAgentConfigurationRequest 
		/// String updateAppAgentConfigurationData()
		/// </summary>
		public override bool isApplicable(IAppAgentConfigurationRequest response)
		{
			AppAgentExitCallInfo appAgentExitCallInfo = response.getExitCallInfoResponse();

			// Applies when the response carries exit call info with a backend configuration, or
			// else when a non-empty set of deleted BACKEND entities is present.
			if (appAgentExitCallInfo != null && appAgentExitCallInfo.getExitCallInfo() != null)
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
		/// @see AgentExitInfo transform(IAppAgentConfigurationRequest response)
		/// </summary>
		public override AgentExitInfo transform(IAppAgentConfigurationRequest response)
		{
			// Stays null unless a backend configuration is present; the AgentExitInfo is built
			// either way so that deletions are still passed on.
			ResolvedExitInfo resolvedExitInfo = null;

			AppAgentExitCallInfo appAgentExitCallInfo = response.getExitCallInfoResponse();
			if (appAgentExitCallInfo != null)
			{
				com.alvirel.ee.rest.controller.request.ExitCallInfo backendConfigurationResponse = appAgentExitCallInfo.getExitCallInfo();
				if (backendConfigurationResponse != null)
				{
					resolvedExitInfo = new ResolvedExitInfo();

					UnresolvedBackendCallInfo[] ubcis = backendConfigurationResponse.getResolutionInfo();

					if (ubcis != null)
					{
						// Ordinary resolution info is handled first, and cross-app info is handled
						// second into the same resolvedExitInfo.
						processUnresolvedBackendCallInfo(ubcis, resolvedExitInfo);
					}

					UnresolvedBackendCallInfo[] crossAppResolution = backendConfigurationResponse.getCrossAppResolutionInfo();
					if (crossAppResolution != null)
					{
						processUnresolvedBackendCallInfo(crossAppResolution, resolvedExitInfo);
					}

					// Federated resolutions are read only when the monitoring service supports
					// federated correlation; otherwise they are ignored even if present.
					if (tms.isSupportFederatedCorrelation())
					{
						IList<FederatedResolvedBackendResolution> federatedResolvedBackends = backendConfigurationResponse.getFederatedResolvedBackends();
						if (federatedResolvedBackends != null)
						{
							processFederatedBackends(federatedResolvedBackends, resolvedExitInfo);
						}
					}
					// Called only when a backend configuration was present, after all resolution
					// steps.
					trackSelfResolvedBackends(response, resolvedExitInfo);
				}
			}
			AgentExitInfo agentExitInfo = new AgentExitInfo(resolvedExitInfo);
			ISet<long?> backendsToBeRemoved = getDeletedBackendSet(response);
			agentExitInfo.getBackendsToRemove().addAll(backendsToBeRemoved);
			return agentExitInfo;
		}

		private bool isDoNotResolve(NodeResolutionInfo nodeResolutionInfo)
		{
			// A null resolution info counts as "resolve normally".
			return nodeResolutionInfo != null && nodeResolutionInfo.isDoNotResolve();
		}

		private void processUnresolvedBackendCallInfo(UnresolvedBackendCallInfo[] callInfoArray, ResolvedExitInfo resolvedExitInfo)
		{
			// Entries are skipped when they are null, when the backend id is not positive, or when
			// neither a component id nor a foreign app id is positive and the entry is not marked
			// do-not-resolve.
			foreach (UnresolvedBackendCallInfo backendCallInfo in callInfoArray)
			{
				if (backendCallInfo == null)
				{
					logger.Warn("Backend call info is null. This instance will be skipped");
					continue;
				}

				long backendId = backendCallInfo.getId();

				if (backendId <= 0)
				{
					logger.Warn("Backend ID must be greater than zero. This instance will be skipped");
					continue;
				}

				long componentId = backendCallInfo.getApplicationComponentId();
				long foreignAppId = backendCallInfo.getDestinationApplicationId();

				// A do-not-resolve mark beats both ids. Otherwise a positive component id beats
				// the foreign app id. Example: component 0 with foreign app 9 gives an
				// ExitForeignAppComponent for app "9".
				bool doNotResolve = isDoNotResolve(backendCallInfo.getResolutionInfo());

				//don't resolve this backend since component Id and the foreign app Id are both 0 and it is not marked as doNotResolve
				if (componentId <= 0 && foreignAppId <= 0 && !doNotResolve)
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug($"Component ID and App ID were not returned for: {backendCallInfo}. This instance will be skipped.");
					}
					continue;
				}

				//create exit call info using the resolution info included in backend call info
				NodeResolutionInfo resolutionInfo = backendCallInfo.getResolutionInfo();
				ExitCallInfo exitCallInfo = new ExitCallInfo(resolutionInfo.getExitPointType(), NameValuePair.convertNameValuePairsToMap(resolutionInfo.getProperties()));
				exitCallInfo.setExitPointSubtype(resolutionInfo.getExitPointSubtype());

				ADLong backendADLong = new ADLong(backendId);
				if (doNotResolve)
				{
					// A do-not-resolve entry goes only to the to-be-unresolved map; it gets no
					// tracker mapping and is not added to the previously-unresolved set.
					resolvedExitInfo.getResolvedExitCallVsExitComponentToBeUnresolved().put(exitCallInfo, new ExitComponent(backendADLong));
				}
				else
				{
					//OK to resolve now
					if (componentId > 0)
					{
						//if component ID is present then we have the tier or node info. Proceed to create exit component
						ADLong tierOrNodeADLong = new ADLong(componentId);
						// The component id is the tier or node id, and the tracker mapping is
						// recorded with the foreign flag set to false.
						ExitComponent exitComponent = new ExitComponent(tierOrNodeADLong, backendADLong);
						resolvedExitInfo.getResolvedExitCallVsExitComponent().put(exitCallInfo, exitComponent);

						//track component to backend id mapping for reresolution and stall detection needs
						addExitTrackerMapping(resolvedExitInfo, tierOrNodeADLong, backendADLong, false);
					}
					else
					{
						//if foreign app id is present that means this backend belongs to a foreign app
						ADLong foreignApp = new ADLong(foreignAppId);
						// The foreign app id is stored as a string, and the tracker mapping is
						// recorded with the foreign flag set to true.
						resolvedExitInfo.getResolvedExitCallVsExitComponent().put(exitCallInfo, new ExitForeignAppComponent(foreignApp.ToString(), backendADLong));
						//track foreign app id to backend id mapping for reresolution and stall detection needs
						addExitTrackerMapping(resolvedExitInfo, foreignApp, backendADLong, true);
					}
					// Only entries that were resolved to a component or a foreign app reach this
					// set.
					resolvedExitInfo.getPreviouslyUnresolvedExitCallInfoSet().add(exitCallInfo);
				}
			}
		}

		private void processFederatedBackends(IList<FederatedResolvedBackendResolution> federatedBackends, ResolvedExitInfo resolvedExitInfo)
		{
			foreach (FederatedResolvedBackendResolution federatedBackend in federatedBackends)
			{
				// Each federated entry becomes an ExitFederatedAppComponent keyed by its exit call
				// info. Unlike the other paths, these entries are not added to the
				// previously-unresolved set.
				NodeResolutionInfo resolutionInfo = federatedBackend.getUnresolvedBackendCallInfo().getResolutionInfo();
				ExitCallInfo exitCallInfo = new ExitCallInfo(resolutionInfo.getExitPointType(), NameValuePair.convertNameValuePairsToMap(resolutionInfo.getProperties()));
				exitCallInfo.setExitPointSubtype(resolutionInfo.getExitPointSubtype());
				FederatedBackendResolution federatedBackendResolution = federatedBackend.getFederatedBackendResolution();
				ADLong backendId = new ADLong(federatedBackendResolution.getUnresolvedBackEndID());
				ADLong foreignApp;
				// The app id is converted to a 64-bit number here for the tracker mapping, while
				// the component keeps the value exactly as getAppId returned it.
				foreignApp = new ADLong(Convert.ToInt64(federatedBackendResolution.getAppId()));
				resolvedExitInfo.getResolvedExitCallVsExitComponent().put(exitCallInfo, new ExitFederatedAppComponent(federatedBackendResolution.getFederatedApplicationEntityId(), federatedBackendResolution.getAcctGuid(), federatedBackendResolution.getAppId(), backendId));
				// The federated mapping also records the account guid next to the app id and
				// backend id.
				addFederatedExitTrackerMapping(resolvedExitInfo, federatedBackendResolution.getAcctGuid(), foreignApp, backendId);
			}
		}
	}

}
