/*
 * Builds ActivityInProcessConsumerConfiguration from the configuration manager. Unlike the
 * interceptor factories here, it has no members injector and does no lazy wrapping: each Get asks
 * configManagerProvider for its IConfigManager at once and passes it straight to the constructor.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityInProcessConsumerConfiguration_Factory : global::dagger.@internal.Factory<ActivityInProcessConsumerConfiguration>, AlviRel.Common.IServiceProvider<ActivityInProcessConsumerConfiguration> {
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider;
        public ActivityInProcessConsumerConfiguration_Factory(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider) {
            this.configManagerProvider = configManagerProvider;
        }
        public ActivityInProcessConsumerConfiguration Get() {
            // The config manager is fetched on every call, so a failure in that provider surfaces
            // here and no configuration object is created.
            return new ActivityInProcessConsumerConfiguration(this.configManagerProvider.Get());
        }
        public static dagger.@internal.Factory<ActivityInProcessConsumerConfiguration> create(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider) {
            return new ActivityInProcessConsumerConfiguration_Factory(configManagerProvider);
        }
    }
}
