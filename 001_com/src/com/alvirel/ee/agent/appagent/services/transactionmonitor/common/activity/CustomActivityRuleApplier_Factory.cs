/*
 * Creates CustomActivityRuleApplier objects from three providers: the config manager, the custom
 * exit point definition manager and the activity interceptor container. Unlike the interceptor
 * factories in this package, it has no members injector, so the applier is complete once its
 * constructor returns. Each Get call resolves all three providers eagerly with Get() and passes
 * the results, in that order, to a new applier.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    public sealed class CustomActivityRuleApplier_Factory : Factory<CustomActivityRuleApplier>, AlviRel.Common.IServiceProvider<CustomActivityRuleApplier>
    {
        private readonly AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider;
        private readonly AlviRel.Common.IServiceProvider<CustomExitPointDefinitionManager> customExitPointDefinitionManagerProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityInterceptorContainer> activityInterceptorContainerProvider;

        public CustomActivityRuleApplier_Factory(AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<CustomExitPointDefinitionManager> customExitPointDefinitionManagerProvider, AlviRel.Common.IServiceProvider<ActivityInterceptorContainer> activityInterceptorContainerProvider)
        {
            this.configManagerProvider = configManagerProvider;
            this.customExitPointDefinitionManagerProvider = customExitPointDefinitionManagerProvider;
            this.activityInterceptorContainerProvider = activityInterceptorContainerProvider;
        }

        /// <summary>
        /// Provider calls run left to right, so the config manager is resolved first; if any
        /// provider throws, no applier is built, and no applier is ever reused.
        /// </summary>
        public CustomActivityRuleApplier Get()
        {
            return new CustomActivityRuleApplier(this.configManagerProvider.Get(), this.customExitPointDefinitionManagerProvider.Get(), this.activityInterceptorContainerProvider.Get());
        }

        /// <summary>
        /// Static wiring helper that stores the three providers in a new factory.
        /// </summary>
        public static Factory<CustomActivityRuleApplier> create(AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<CustomExitPointDefinitionManager> customExitPointDefinitionManagerProvider, AlviRel.Common.IServiceProvider<ActivityInterceptorContainer> activityInterceptorContainerProvider)
        {
            return new CustomActivityRuleApplier_Factory(configManagerProvider, customExitPointDefinitionManagerProvider, activityInterceptorContainerProvider);
        }
    }
}
