using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.rest.controller.request.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution
{
    /// <summary>
    /// The backend-resolution config listener: each configuration reply goes to the first strategy
    /// that applies to it (large profile, small profile, then the legacy IP configuration), and
    /// the strategy that handled the last reply fills the next request. Until a reply comes, the
    /// requests ask in the sized-profile form.
    /// </summary>
    public class BackendResolutionDelegate : IServiceConfigListener
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.BackendResolutionDelegate");

        private readonly IBackendResolutionStrategy[] strategies;

        private volatile IBackendResolutionStrategy lastStrategy;

        public BackendResolutionDelegate(ExitCallRegistry exitCallRegistry, TransactionMonitoringService tms)
        {
            SmallProfileBackendResolver smallProfile = new SmallProfileBackendResolver(exitCallRegistry, tms);
            strategies = new IBackendResolutionStrategy[] { new LargeProfileBackendResolver(exitCallRegistry), smallProfile, new LegacyBackendResolver(exitCallRegistry) };
            lastStrategy = smallProfile;
        }

        public virtual IBackendResolutionStrategy getLastStrategy()
        {
            return lastStrategy;
        }

        public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
        {
            lastStrategy.updateAppAgentConfigurationRequest(appAgentConfigRequest);
        }

        public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
        {
            foreach (IBackendResolutionStrategy strategy in strategies)
            {
                if (strategy.isApplicable(serviceConfigData))
                {
                    if (strategy != lastStrategy && logger.IsDebugEnabled)
                    {
                        logger.Debug($"Backend resolution switches to {strategy.getDescription()}");
                    }
                    lastStrategy = strategy;
                    strategy.serviceConfigChanged(serviceConfigData);
                    return;
                }
            }
        }
    }
}
