/*
 * Owns the agent's schedulers and thread pools and hands them out through getters. Setup is split
 * across several steps: init takes a logger and an executor factory, and separate methods set up
 * the proxy schedulers, the proxy core scheduler, the snapshot sampler and sample processor pools,
 * and the BCI transform processor. Getters return either IAgentScheduledExecutorService or
 * IAgentScheduledThreadPoolExecutor. isAgentGlobalSchedulerInitialized can be checked before
 * calling getAgentGlobalScheduler. terminateBCITransformProcessor and shutdownNow stop the pools.
 */
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.util;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;
using com.alvirel.ee.util.csspecific.scheduler;
using com.alvirel.ee.util.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.configuration.spi
{
    public interface IAgentSchedulerManager : IAgentSchedulerMeasurerProvider
    {
        void init(ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory);

        /// <summary>
        /// The three counts match the async message, async request and shutdown request processors
        /// that the matching getters return.
        /// </summary>
        void initProxySchedulers(int asyncMsgThreadCount, int asyncReqThreadCount, int shutdownReqThreadCount, ILogger logger);

        void initProxyCoreScheduler(int reqThreadCount, ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory);

        /// <summary>
        /// Both snapshot pool initializers take a pool size, a task cap, a nullable BoundsPolicy
        /// and an ICustomAction, so the bounds policy may be null.
        /// </summary>
        void initSnapshotServiceSamplerPool(int samplerPoolSize, int maxSamplerTasksAllowed, BoundsPolicy? policy, ICustomAction customAction, ILogger logger);

        void initSnapshotServiceSampleProcessorPool(int sampleProcessorPoolSize, int maxSampleProcessorTasksAllowed, BoundsPolicy? policy, ICustomAction customAction, ILogger logger);

        void initBCITransformProcessor(int poolSize, ILogger logger);

        void terminateBCITransformProcessor();

        void shutdownNow();

        void addThreadListener(AgentThreadListener listener);

        IAgentScheduledExecutorService getTransientEventChannelScheduler();

        IAgentScheduledExecutorService getBtRegistration();

        IAgentScheduledExecutorService getAgentOutlierEvaluator();

        IAgentScheduledThreadPoolExecutor getSampler();

        IAgentScheduledThreadPoolExecutor getCoalescableScheduler();

        IAgentScheduledThreadPoolExecutor getBCITransformProcessor();

        IAgentScheduledThreadPoolExecutor getSampleProcessor();

        IAgentScheduledExecutorService getAgentHotspotScheduler();

        IAgentScheduledExecutorService getAgentMetricAggregator();

        IAgentScheduledExecutorService getAgentMetricReporter();

        IAgentScheduledExecutorService getTopBackendsProcessor();

        IAgentScheduledExecutorService getProxyAsyncMsgProcessor();

        IAgentScheduledExecutorService getProxyAsyncReqProcessor();

        IAgentScheduledExecutorService getProxyControlReqProcessor();

        /// <summary>
        /// Named create rather than get, unlike the other scheduler accessors here.
        /// </summary>
        IAgentScheduledExecutorService createCloudInstanceIdGetterScheduler();

        bool isAgentGlobalSchedulerInitialized();

        IAgentScheduledThreadPoolExecutor getAgentGlobalScheduler();

        IAgentScheduledExecutorService getProxyShutdownReqProcessor();

        IAgentScheduledThreadPoolExecutor getHostNameRequestScheduler();
    }
}
