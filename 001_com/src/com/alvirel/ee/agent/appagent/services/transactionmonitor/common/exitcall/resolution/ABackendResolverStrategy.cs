/*
 * Common base for backend resolution strategies that turn a controller configuration response into
 * AgentExitInfo and hand it to the shared ExitCallRegistry. Subclasses supply transform,
 * isApplicable, getDescription, the way the outgoing request is filled, and their own logger.
 * serviceConfigChanged ties these together by transforming each response and storing the result in
 * the registry. The helpers read the deleted backend ids from a response and put ExitTracker
 * entries into a ResolvedExitInfo, reusing the registry's current tracker object for an exit id
 * when it still matches.
 */
using System;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution
{
    using com.alvirel.ee.util.csspecific.collections;
    using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;

    public abstract class ABackendResolverStrategy : IBackendResolutionStrategy, IServiceConfigListener
    {
        /// <summary>
        /// Shared zero-length array returned when no ids are present, so callers can loop over the
        /// result without a null check.
        /// </summary>
        protected internal static readonly long[] EMPTY_LONG_ARRAY = new long[] { };

        protected internal readonly ExitCallRegistry exitCallRegistry;

        /// <summary>
        /// The cached list of known backends for resolution from controller requests </summary>
        protected internal long[] backendIdsToResolve;

        protected internal abstract AlviRel.Log.ILogger getLogger();

        protected internal ABackendResolverStrategy(ExitCallRegistry exitCallRegistry)
        {
            this.exitCallRegistry = exitCallRegistry;
        }
        public abstract AgentExitInfo transform(IAppAgentConfigurationRequest response);

        public abstract bool isApplicable(IAppAgentConfigurationRequest response);

        public abstract string getDescription();

        public abstract void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest);

        public virtual void serviceConfigChanged(IAppAgentConfigurationRequest response)
        {
            // The registry's exit info is replaced by whatever transform returns, with no merging
            // with the previous value here.
            AgentExitInfo agentExitInfo = transform(response);
            exitCallRegistry.setAgentExitInfo(agentExitInfo);
        }

        /// <summary>
        /// Never returns null: a missing deleted-entities map and a missing backend entry both
        /// yield an empty set.
        /// </summary>
        protected internal static ADHashSet<long?> getDeletedBackendSet(IAppAgentConfigurationRequest response)
        {
            ADMap<string, ADHashSet<long?>> deletedEntities = response.getDeletedEntities();
            if (deletedEntities != null)
            {
                // The map is keyed by the name that EnumHelper gives for EntityType.BACKEND, not
                // by the enum value itself.
                ADHashSet<long?> deletedBackends = deletedEntities.get(EnumHelper.getNameForEnumConstant(9, EntityType.BACKEND));
                if (deletedBackends != null)
                {
                    return deletedBackends;
                }
            }
            return CollectionHelper.emptySerializableSet<long?>();
        }

        protected internal virtual void addExitTrackerMapping(ResolvedExitInfo resolvedExitInfo, ADLong componentIdADLong, ADLong exitIdADLong, bool componentIdIsAnAppId)
        {
            ExitTracker previousExitTracker = exitCallRegistry.getExitTracker(exitIdADLong);
            // Reuse needs the same component id and the same app-id flag. For example, a registry
            // tracker for component 42 with the flag false is kept only if this call also passes
            // 42 and false; otherwise a new tracker goes into resolvedExitInfo.
            if (previousExitTracker != null && componentIdADLong.Equals(previousExitTracker.getComponentId()) && componentIdIsAnAppId == previousExitTracker.isComponentIdIsAnAppId())
            {
                resolvedExitInfo.getExitIdVsExitTracker().put(exitIdADLong, previousExitTracker);
            }
            else
            {
                //We either have a brand new ExitTracker or a new ComponentId should host the Exit-ID. Create a new ExitTracker.
                ExitTracker newExitTracker = new ExitTracker(componentIdADLong, componentIdIsAnAppId);
                resolvedExitInfo.getExitIdVsExitTracker().put(exitIdADLong, newExitTracker);
            }
        }

        protected internal virtual void addFederatedExitTrackerMapping(ResolvedExitInfo resolvedExitInfo, string federatedAccountId, ADLong componentIdADLong, ADLong exitIdADLong)
        {
            ExitTracker previousExitTracker = exitCallRegistry.getExitTracker(exitIdADLong);
            // A federated tracker is reused only when component id and account id both match and
            // the existing tracker is marked federated. Equals is called on componentIdADLong and
            // federatedAccountId, so both must be non-null.
            if (previousExitTracker != null && componentIdADLong.Equals(previousExitTracker.getComponentId()) && federatedAccountId.Equals(previousExitTracker.getFederatedAccountId()) && previousExitTracker.isFederatedBackEnd())
            {
                resolvedExitInfo.getExitIdVsExitTracker().put(exitIdADLong, previousExitTracker);
            }
            else
            {
                //We either have a brand new ExitTracker or a new ComponentId should host the Exit-ID. Create a new ExitTracker.
                ExitTracker newExitTracker = new ExitTracker(federatedAccountId, componentIdADLong);
                resolvedExitInfo.getExitIdVsExitTracker().put(exitIdADLong, newExitTracker);
            }
        }

    }

}
