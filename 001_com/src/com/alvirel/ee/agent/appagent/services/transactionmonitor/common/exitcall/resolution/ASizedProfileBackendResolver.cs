/*
 * Fills the backend part of the outgoing configuration request and, on each response, records the
 * controller's configuration timestamp in the ExitCallRegistry after the base class has stored the
 * transformed exit info. If the request already carries an exit call response, its ids become
 * backendIdsToResolve. Otherwise the registry's known backend ids and its last timestamp are sent
 * in a new AppAgentExitCallInfo. Subclasses can use trackSelfResolvedBackends to copy the
 * response's self-resolved backend ids into a ResolvedExitInfo.
 */
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution
{
    /// <summary>
    /// Backend resolver that asks the Controller, in the regular AppAgentConfigRequest,
    /// for the backend ids to resolve and keeps the Controller's configuration timestamp.
    /// </summary>
    public abstract class ASizedProfileBackendResolver : ABackendResolverStrategy
    {

        protected internal ASizedProfileBackendResolver(ExitCallRegistry exitCallRegistry) : base(exitCallRegistry)
        {
        }
        public override void updateAppAgentConfigurationRequest(com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest request)
        {
            AppAgentExitCallInfo exitCallInfo = request.getExitCallInfoResponse();
            if (exitCallInfo != null)
            {
                // The ids are only cached in this branch; no exit call info is attached to the
                // request.
                backendIdsToResolve = exitCallInfo.getExitCallBackendIdsToResolveToComponent();
            }
            else
            {
                AppAgentExitCallInfo exitCallInfoRequest = new AppAgentExitCallInfo();
                backendIdsToResolve = exitCallRegistry.getKnownBackendIds();
                exitCallInfoRequest.setExitCallBackendIdsToResolveToComponent(backendIdsToResolve);
                exitCallInfoRequest.setConfigurationTimestamp(exitCallRegistry.getControllerConfigTimestamp());
                request.setExitCallInfoRequest(exitCallInfoRequest);
            }
        }

        public override void serviceConfigChanged(IAppAgentConfigurationRequest response)
        {
            // The base call runs first, so the exit info is stored before the timestamp changes. A
            // response without exit call info leaves the previous timestamp in place.
            base.serviceConfigChanged(response);
            AppAgentExitCallInfo exitCallInfo = response.getExitCallInfoResponse();
            if (exitCallInfo != null)
            {
                exitCallRegistry.setControllerConfigTimestamp(exitCallInfo.getConfigurationTimestamp());
            }
        }
        protected internal virtual void trackSelfResolvedBackends(IAppAgentConfigurationRequest response, ResolvedExitInfo resolvedExitInfo)
        {
            // The flag is set even when the response lists no self-resolved ids, in which case
            // nothing is added to the set.
            resolvedExitInfo.setUseSelfBackendResolutions(true);
            long[] selfResolvedBackends = getRegisteredSelfBackendResolutions(response);
            for (int i = 0; i < selfResolvedBackends.Length; i++)
            {
                resolvedExitInfo.getSelfBackendResolutions().add(selfResolvedBackends[i]);
            }
        }

        protected internal static long[] getRegisteredSelfBackendResolutions(IAppAgentConfigurationRequest response)
        {
            AppAgentExitCallInfo exitCallInfo = response.getExitCallInfoResponse();
            if (exitCallInfo != null)
            {
                long[] result = exitCallInfo.getAgentSelfResolutionBackendIds();
                if (result != null)
                {
                    return result;
                }
            }
            // Returning the shared empty array keeps the loop in trackSelfResolvedBackends valid
            // when the response has no exit call info or no id list.
            return ABackendResolverStrategy.EMPTY_LONG_ARRAY;
        }
    }
}
