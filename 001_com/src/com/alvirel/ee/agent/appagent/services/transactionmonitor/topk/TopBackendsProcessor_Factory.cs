/*
 * Builds TopBackendsProcessor instances from six injected providers. The constructor only stores
 * the providers, and nothing is resolved until Get runs. Each call to Get asks every provider for
 * its value and constructs a new processor, so repeated calls yield separate processors. The
 * static create method wraps the constructor and returns the factory typed as the dagger Factory
 * interface.
 */
using System;

using AlviRel.Common;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.util.scrub;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk {
    public sealed class TopBackendsProcessor_Factory : dagger.@internal.Factory<TopBackendsProcessor>, IServiceProvider<TopBackendsProcessor> {
        /// <summary>
        /// The provider fields are kept instead of their values, so each Get resolves the
        /// dependencies at the moment of construction.
        /// </summary>
        private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
        private readonly IServiceProvider<IConfigManager> configManagerProvider;
        private readonly IServiceProvider<IConfigurationChannel> configurationChannelProvider;
        private readonly IServiceProvider<DevModeConfig> devModeConfigProvider;
        private readonly IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider;
        private readonly IServiceProvider<SensitiveDataScrubber> sensitiveDataScrubberProvider;

        public TopBackendsProcessor_Factory(IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, 
                IServiceProvider<IConfigManager> configManagerProvider, 
                IServiceProvider<IConfigurationChannel> configurationChannelProvider, 
                IServiceProvider<DevModeConfig> devModeConfigProvider, 
                IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider, 
                IServiceProvider<SensitiveDataScrubber> sensitiveDataScrubberProvider) {
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.configManagerProvider = configManagerProvider;
            this.configurationChannelProvider = configurationChannelProvider;
            this.devModeConfigProvider = devModeConfigProvider;
            this.jdbcConfigurationProvider = jdbcConfigurationProvider;
            this.sensitiveDataScrubberProvider = sensitiveDataScrubberProvider;
        }

        /// <summary>
        /// Each call creates a new TopBackendsProcessor. If a provider throws, Get throws before
        /// any processor is built.
        /// </summary>
        public TopBackendsProcessor Get() {
            return new TopBackendsProcessor(schedulerManagerProvider.Get(), configManagerProvider.Get(), configurationChannelProvider.Get(), devModeConfigProvider.Get(), jdbcConfigurationProvider.Get(), sensitiveDataScrubberProvider.Get());
        }

        /// <summary>
        /// Wraps the constructor without checking the providers for null, so a null provider only
        /// surfaces when Get calls it.
        /// </summary>
        public static dagger.@internal.Factory<TopBackendsProcessor> create(IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, 
                IServiceProvider<IConfigManager> configManagerProvider, 
                IServiceProvider<IConfigurationChannel> configurationChannelProvider, 
                IServiceProvider<DevModeConfig> devModeConfigProvider, 
                IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider, 
                IServiceProvider<SensitiveDataScrubber> sensitiveDataScrubberProvider) {
            return new TopBackendsProcessor_Factory(schedulerManagerProvider, configManagerProvider, configurationChannelProvider, devModeConfigProvider, jdbcConfigurationProvider, sensitiveDataScrubberProvider);
        }
    }
}
