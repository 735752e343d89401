/*
 * Turns a controller configuration response into an AgentExitInfo for the large profile. Results
 * are matched by position against the backend ids held in backendIdsToResolve. Each backend id is
 * paired with the component id at the same index. Unresolved exit calls from the registry, and
 * also resolved ones when re-resolution is on, are then sorted by that component id into resolved,
 * to-be-unresolved or to-be-removed results. A static flag, shared by every instance, follows the
 * controller's re-resolution setting on each transform call.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.collections;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution
{
	/// <summary>
	/// LargeProfileBackendResolver processes the Backend Call data of Large Profile
	/// </summary>
	public class LargeProfileBackendResolver : ASizedProfileBackendResolver
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.LargeProfileBackendResolver");

		/// <summary>
		/// Special component id values sent back by the controller: 0 leaves the backend
		/// unresolved, -1 marks it for removal, and -2 moves it to the to-be-unresolved map. Any
		/// positive value is a real component id.
		/// </summary>
		private const long UNRESOLVED_COMPONENT_ID = 0L;
		private const long BACKEND_REMOVED = -1L;
		private const long DO_NOT_RESOLVE_BACKEND = -2L;

		/// <summary>
		/// Static and volatile, so every instance and thread sees the latest value; only transform
		/// changes it, through setReResolutionEnabled.
		/// </summary>
		private static volatile bool reResolutionEnabled = false;

		/// <summary>
		/// @return true, if reResolutionEnabled is true, false, otherwise
		/// </summary>
		public static bool isReResolutionEnabled()
		{
			return reResolutionEnabled;
		}

		/// <summary>
		/// @param resolutionEnabled
		/// </summary>
		protected internal virtual void setReResolutionEnabled(bool resolutionEnabled)
		{
			LargeProfileBackendResolver.reResolutionEnabled = resolutionEnabled;
		}

		/// <summary>
		/// @param exitCallRegistry
		/// </summary>
		public LargeProfileBackendResolver(ExitCallRegistry exitCallRegistry) : base(exitCallRegistry) { }

		/// <summary>
		///  Returns the Type of Strategy handled
		/// </summary>
		public override string getDescription()
		{
			return "[ LargeProfileBackendResolver ]";
		}

		/// <summary>
		/// @return logger
		/// </summary>
		protected internal override ILogger getLogger()
		{
			return logger;
		}

		/// <summary>
		/// returns true, if the AppAgentConfigurationRequest response contains the AppAgentExitCallInfo
		/// </summary>
		/// <param name="response"> </param>
		public override bool isApplicable(IAppAgentConfigurationRequest response)
		{
			AppAgentExitCallInfo appAgentExitCallInfo = response.getExitCallInfoResponse();
			if (appAgentExitCallInfo == null)
			{
				return false;
			}
			// Applies only when the response carries exit call info with a non-null resolved id
			// array, the array that transform pairs with backendIdsToResolve.
			return appAgentExitCallInfo.getResolvedBackendComponentIds() != null;
		}

		/// <summary>
		/// @see AgentExitInfo transform(IAppAgentConfigurationRequest response)
		/// </summary>
		public override AgentExitInfo transform(IAppAgentConfigurationRequest response)
		{
			AppAgentExitCallInfo appAgentExitCallInfo = response.getExitCallInfoResponse();

			// Without submitted backend ids, nothing can be paired, and the caller gets null
			// rather than an empty result.
			if (backendIdsToResolve == null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("No backend ids to resolve");
				}
				return null;
			}

			long[] resolvedBackendComponentIds = appAgentExitCallInfo.getResolvedBackendComponentIds();

			if (resolvedBackendComponentIds == null)
			{
				logger.Warn("No Tier resolution data received");
				return null;
			}

			// Pairing is by position, so arrays of different lengths cannot be matched, and the
			// whole round is skipped with null.
			if (backendIdsToResolve.Length != resolvedBackendComponentIds.Length)
			{
				logger.Warn("Number of returned componentIds does not match the number of backendIds submitted. Will skip backend resolution for this iteration");
				return null;
			}

			//Create a Map of backendId to componentId
			ADMap<ADLong, ADLong> backendVsComponent = new ADHashMap<ADLong, ADLong>();
			// Example: submitted [11, 12, 13] with returned [501, 0, -1] gives 11→501, 12→0 and
			// 13→-1. Later, 11 resolves to component 501, 12 is only logged, and 13 is queued for
			// removal.
			for (int i = 0; i < backendIdsToResolve.Length; i++)
			{
				backendVsComponent.put(new ADLong(backendIdsToResolve[i]), new ADLong(resolvedBackendComponentIds[i]));
			}

			ResolvedExitInfo resolvedExitInfo = new ResolvedExitInfo();
			AgentExitInfo agentExitInfo = new AgentExitInfo(resolvedExitInfo);

			//Check If feature to re-resolve exit calls for previously resolved backend is enabled
			if (!isReResolutionEnabled() && appAgentExitCallInfo.isBackendReresolutionEnabledForLargeController())
			{
				setReResolutionEnabled(true);
				logger.Info("Backend Re-resolution has been enabled for Large Strategy");
			}

			if (isReResolutionEnabled() && !appAgentExitCallInfo.isBackendReresolutionEnabledForLargeController())
			{
				setReResolutionEnabled(false);
				logger.Info("Backend Re-resolution has been disabled for Large Strategy");
			}

			//If re resolution is enabled then update previous tier exit mapping maps
			if (isReResolutionEnabled())
			{
				// With re-resolution on, every pair where both ids are positive gets a tracker
				// mapping, even if no exit call in the registry currently uses that backend.
				foreach (ADLong backendId in backendVsComponent.Keys)
				{
					ADLong componentId = backendVsComponent.get(backendId);
					if (backendId.get() > 0 && componentId.get() > 0)
					{
						addExitTrackerMapping(resolvedExitInfo, componentId, backendId, false);
					}
				}
			}

			//Process the Backend Resolution Info
			ADMap<ExitCallInfo, AExitComponent> unresolvedExitCallVsExitComponent = new ADHashMap<ExitCallInfo, AExitComponent>(exitCallRegistry.getUnresolvedBackendMap());

			// The unresolved entries are held in a new ADHashMap built from the registry's map,
			// and processing runs only when it has entries.
			if (unresolvedExitCallVsExitComponent.Count > 0)
			{
				processBackendResolution(unresolvedExitCallVsExitComponent, backendVsComponent, resolvedExitInfo, agentExitInfo);
			}

			CopyOnWriteMap<ExitCallInfo, AExitComponent> resolvedExitCallVsExitComponent = exitCallRegistry.getResolvedExitCallVsExitComponent();
			// Exit calls that are already resolved are revisited only under re-resolution, so a
			// backend can move to a different component id.
			if (resolvedExitCallVsExitComponent.Count > 0 && isReResolutionEnabled())
			{
				processBackendResolution(resolvedExitCallVsExitComponent, backendVsComponent, resolvedExitInfo, agentExitInfo);
			}

			// Runs last, after all resolution results have been added to resolvedExitInfo.
			trackSelfResolvedBackends(response, resolvedExitInfo);

			return agentExitInfo;
		}

		/// <summary>
		/// @param exitCallVsExitComponent
		/// @param backendVsComponent
		/// @param resolvedExitInfo
		/// @param agentExitInfo
		/// </summary>
		private void processBackendResolution(ADMap<ExitCallInfo, AExitComponent> exitCallVsExitComponent, ADMap<ADLong, ADLong> backendVsComponent, ResolvedExitInfo resolvedExitInfo, AgentExitInfo agentExitInfo)
		{
			// Sorts each exit call by the component id returned for its backend; backends missing
			// from this round's map give null and are skipped.
			foreach (ExitCallInfo exitCallInfo in exitCallVsExitComponent.Keys)
			{
				AExitComponent exitComponent = exitCallVsExitComponent.get(exitCallInfo);
				ADLong backendId = exitComponent.getBackendId();
				ADLong resolvedComponentId = backendVsComponent.get(backendId);
				if (resolvedComponentId != null)
				{
					long val = resolvedComponentId.get().Value;
					// A positive id writes its string form onto the exit component object taken
					// from the map, adds that component to the resolved map and the
					// previously-unresolved set, and records a tracker mapping.
					if (val > 0)
					{
						//setting the old component IDs as well to not create new component
						resolvedExitInfo.getPreviouslyUnresolvedExitCallInfoSet().add(exitCallInfo);

						exitComponent.setComponentId(resolvedComponentId.ToString());
						resolvedExitInfo.getResolvedExitCallVsExitComponent().put(exitCallInfo, exitComponent);
						if (logger.IsDebugEnabled)
						{
							logger.Debug($"Backend ID [{backendId}] is resolved to component ID [{resolvedComponentId}]");
						}
						addExitTrackerMapping(resolvedExitInfo, resolvedComponentId, backendId, false);
					}
					else if (val == UNRESOLVED_COMPONENT_ID)
					{
						if (logger.IsDebugEnabled)
						{
							logger.Debug($"Backend ID [{backendId}] is marked to be an unresolved component");
						}
					}
					else if (val == BACKEND_REMOVED)
					{
						// The backend id goes into the AgentExitInfo removal set; resolvedExitInfo
						// gets no entry for it.
						agentExitInfo.getBackendsToRemove().add(backendId.get());
					}
					else if (val == DO_NOT_RESOLVE_BACKEND)
					{
						// A fresh ExitComponent holding only the backend id is placed in the
						// to-be-unresolved map.
						resolvedExitInfo.getResolvedExitCallVsExitComponentToBeUnresolved().put(exitCallInfo, new ExitComponent(backendId));
					}
					else
					{
						// Any other value, below -2, is logged and left unchanged.
						logger.Warn($"Backend ID [{backendId}] is associated with an invalid component ID [{resolvedComponentId}]. This resolution will be skipped");
					}
				}
			}
		}
	}

}
