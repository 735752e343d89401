/*
 * Serves as the service-level registry, on top of ServiceComponentJavaOnly. Every member here is a
 * parameterless accessor returning one agent facility: configuration and data scrubbing, metrics,
 * BCI instrumentation, transaction monitoring (async, JDBC, errors, snapshots, backends, network
 * and sockets), service endpoints, OpenTelemetry and find-entry-point reporting.
 * AgentKernelComponent.getServiceComponent hands one out for a given LifeCycleManager, which makes
 * a two-level lookup: kernel accessors first, then these. Some accessors omit the get prefix;
 * callers must use the names exactly as declared.
 */
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.findentrypoint;
using com.alvirel.ee.agent.appagent.services.objectmonitor;
using com.alvirel.ee.agent.appagent.services.retransformation;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.agent.configuration.spi;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public interface ServiceComponent : ServiceComponentJavaOnly
    {

        /// <summary>
        /// These three accessors have the same names and return types as on AgentKernelComponent,
        /// so a class implementing both interfaces satisfies each pair with one public method.
        /// </summary>
        IAgentInstallManager getInstallManager();

        IAgentSchedulerManager getSchedulerManager();

        EventHandler getEventHandler();

        SensitiveDataScrubber getSensitiveDataScrubber();

        /// <summary>
        /// IConfigManager is the entry point for config listeners, node properties, the runtime
        /// directory and the trust store.
        /// </summary>
        IConfigManager getConfigManager();

        ActivityInProcessConsumerConfiguration activityInProcessConsumerConfiguration();

        HeapOptimisationConfiguration heapOptimisationConfiguration();

        TraceContextConfiguration getTraceContextConfiguration();

        /// <summary>
        /// AgentKernelComponent declares getMetricHandler returning MetricHandler, while this one
        /// returns IMetricHandler. A class implementing both interfaces cannot use one implicit
        /// method for both, so at least one needs an explicit interface implementation.
        /// </summary>
        IMetricHandler getMetricHandler();

        AsyncTransactionUtil getAsyncTransactionUtil();

        SqlCacheHolder getSqlCacheHolder();

        DynamicServiceManager getDynamicServiceManager();

        TopBackendsProcessor getTopBackendsProcessor();

        TransactionMonitoringService getTransactionMonitorService();

        AgentTransientEventManager getAgentTransientEventManager();

        ObjectMonitoringService getObjectMonitoringService();

        StackTraceHelper getStackTraceHelper();

        StackTraceErrorObjectFactory getStackTraceErrorObjectFactory();

        TransactionSnapshotService getTransactionSnapshotService();

        /// <summary>
        /// Two views of the BCI engine: the concrete BCIEngineService here and the
        /// IBCIEngineService interface below.
        /// </summary>
        BCIEngineService getBCIEngineService();

        IBCIEngineService getIBCIEngineService();

        ReaperBasedCPMLimiterRegistry getReaperBasedCPMLimiterRegistry();

        BCIFixerService getBCIFixerService();

        HotEnableDisableNotifier hotEnableDisableNotifier();

        DisablingHeaderGenerator getDisablingHeaderGenerator();

        ResourceMetricsHolder getResourceMetricsHolder();

        ThreadLocalManager getThreadLocalManager();

        NetVizExitNotificationHandler netVizExitNotificationHandler();

        CurrentSegmentDataProcessorHelper getCsdProcessorHelper();

        BusinessTransactionRegistry getBusinessTransactionRegistry();

        SocketEventManager socketEventManager();

        TransientBTDiscoveryOperationsHandler getTransientBTDiscoveryOperationsHandler();

        JDBCConfiguration getJDBCConfiguration();

        BatchSqlQueryDetailStringUtil getBatchSqlQueryDetailStringUtil();

        SnapshotPolicyHandler getSnapshotPolicyHandler();

        GeneratedClassChecker getGeneratedClassChecker();

        DisablingHeaderReader getDisablingHeaderReader();

        ServiceEndPointADDRegistrar getServiceEndPointAddRegistrar();

        /// <summary>
        /// The declared return type is ServiceEndpointDetector; callers receive that type whatever
        /// the method name says.
        /// </summary>
        ServiceEndpointDetector getServiceEndpointDelegate();

        AsyncLocalStorageManager getAsyncLocalStorageManager();

        InfoPointRateLimitManager getInfoPointRateLimitManager();

        MongoMasker getMongoMasker();

        AsyncConfiguration getAsyncConfiguration();

        /// <summary>
        /// Written fully qualified, so no using directive is needed for the opentelemetry
        /// namespace.
        /// </summary>
        com.alvirel.ee.agent.appagent.kernel.config.opentelemetry.OpenTelemetryModule getOpenTelemetryModule();

        com.alvirel.ee.agent.appagent.kernel.config.opentelemetry.TorlelinOpenTelemetryConfiguration getTorlelinOpenTelemetryConfiguration();

        /// <summary>
        /// Returns FindEntryPointConfiguration, the configuration type, not a reporter type.
        /// </summary>
        FindEntryPointConfiguration findEntryPointReporter();

        FindEntryPointEventChannel getFindEntryPointEventChannel();

        BoundedOverflowErrorConfig boundedOverflowConfig();

        SensitiveDataConfiguration sensitiveDataConfiguration();

        IgnoreNestedExceptionMessageConfig ignoreNestedExceptionMessageConfig();

        /// <summary>
        /// Fully qualified for the same reason as the OpenTelemetry accessors above.
        /// </summary>
        com.alvirel.ee.agent.appagent.services.transactionmonitor.common.OtelBridge getOtelBridge();
    }
}
