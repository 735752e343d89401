/*
 * Builds HTTPErrorCodeReporter instances from six service providers for the dagger-style injection
 * setup. The static create method wraps the providers in a factory, and Get constructs a fresh
 * reporter on each call. The ErrorMonitor and TransactionMonitoringService providers are wrapped
 * as lazy handles, so those services are resolved only when the reporter first calls get on them.
 * The other four dependencies are resolved immediately inside Get.
 */
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.util.scrub;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http
{
    /// <summary>
    /// Implements both the dagger Factory contract and the service-provider interface, so one
    /// object serves wherever either is expected.
    /// </summary>
    public sealed class HTTPErrorCodeReporter_Factory : dagger.@internal.Factory<HTTPErrorCodeReporter>, AlviRel.Common.IServiceProvider<HTTPErrorCodeReporter>
    {
        /// <summary>
        /// Providers are stored, not resolved, at construction; nothing is looked up until Get
        /// runs.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<ErrorMonitor> errorMonitorProvider;
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider;
        private readonly AlviRel.Common.IServiceProvider<IConfigurationChannel> configChannelProvider;
        private readonly AlviRel.Common.IServiceProvider<SensitiveDataScrubber> sensitiveDataScrubberProvider;
        private readonly AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider;
        private readonly AlviRel.Common.IServiceProvider<AsyncPayloadContextMap> asyncPayloadContextMapProvider;

        public HTTPErrorCodeReporter_Factory(AlviRel.Common.IServiceProvider<ErrorMonitor> errorMonitorProvider,
            AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider,
            AlviRel.Common.IServiceProvider<IConfigurationChannel> configChannelProvider,
            AlviRel.Common.IServiceProvider<SensitiveDataScrubber> sensitiveDataScrubberProvider,
            AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider,
            AlviRel.Common.IServiceProvider<AsyncPayloadContextMap> asyncPayloadContextMapProvider)
        {
            this.errorMonitorProvider = errorMonitorProvider;
            this.tmsProvider = tmsProvider;
            this.configChannelProvider = configChannelProvider;
            this.sensitiveDataScrubberProvider = sensitiveDataScrubberProvider;
            this.configManagerProvider = configManagerProvider;
            this.asyncPayloadContextMapProvider = asyncPayloadContextMapProvider;
        }

        /// <summary>
        /// Each call builds a new reporter, and its constructor registers that instance with the
        /// config manager, so repeated calls register repeated listeners.
        /// </summary>
        public HTTPErrorCodeReporter Get()
        {
            // Arguments follow HTTPErrorCodeReporter's parameter order: error monitor, TMS, config
            // channel, scrubber, config manager, async map.
            return new HTTPErrorCodeReporter(
                dagger.@internal.DoubleCheckHelper.lazy(errorMonitorProvider),
                dagger.@internal.DoubleCheckHelper.lazy(tmsProvider),
                configChannelProvider.Get(),
                sensitiveDataScrubberProvider.Get(),
                configManagerProvider.Get(),
                asyncPayloadContextMapProvider.Get());
        }

        /// <summary>
        /// Returns the factory as the Factory interface type; it is the same as calling the
        /// constructor.
        /// </summary>
        public static dagger.@internal.Factory<HTTPErrorCodeReporter> create(AlviRel.Common.IServiceProvider<ErrorMonitor> errorMonitorProvider,
            AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider,
            AlviRel.Common.IServiceProvider<IConfigurationChannel> configChannelProvider,
            AlviRel.Common.IServiceProvider<SensitiveDataScrubber> sensitiveDataScrubberProvider,
            AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider,
            AlviRel.Common.IServiceProvider<AsyncPayloadContextMap> asyncPayloadContextMapProvider)
        {
            return new HTTPErrorCodeReporter_Factory(errorMonitorProvider, tmsProvider, configChannelProvider, sensitiveDataScrubberProvider, configManagerProvider, asyncPayloadContextMapProvider);
        }
    }
}
