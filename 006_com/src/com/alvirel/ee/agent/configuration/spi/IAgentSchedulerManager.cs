/*
 * Owns the agent's named schedulers and thread pools and hands them out through getters. The
 * getters return two kinds of objects: IAgentScheduledExecutorService, and
 * IAgentScheduledThreadPoolExecutor for the global, sampler, coalescable, BCI-transform,
 * sample-processor and host-name pools. Pools are set up by the init methods before their getters
 * are used, and shutdownNow together with terminateBCITransformProcessor end them. Thread
 * listeners can be added so they are told about threads and shutdown.
 */
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;
using com.alvirel.ee.util.csspecific.scheduler;
using com.alvirel.ee.util.spi;

using ILogger = AlviRel.Log.ILogger;

namespace com.alvirel.ee.agent.configuration.spi
{
	using BoundsPolicy = com.alvirel.ee.util.collections.bounded.BoundsPolicy;
	using ICustomAction = com.alvirel.ee.util.collections.bounded.safety.ICustomAction;

	public interface IAgentSchedulerManager : IAgentSchedulerMeasurerProvider
	{

		/// <summary>
		/// Takes a logger and the executor factory used to build the pools.
		/// </summary>
		void init(ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory);

		/// <summary>
		/// Takes separate thread counts for the proxy async-message, async-request and
		/// shutdown-request processors.
		/// </summary>
		void initProxySchedulers(int asyncMsgThreadCount, int asyncReqThreadCount, int shutdownReqThreadCount, ILogger logger);

        void initProxyCoreScheduler(int reqThreadCount, ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory);

        /// <summary>
        /// Both snapshot pools take a pool size, a maximum task count, a nullable BoundsPolicy and
        /// an ICustomAction, which govern behaviour once that bound is reached.
        /// </summary>
        void initSnapshotServiceSamplerPool(int samplerPoolSize, int maxSamplerTasksAllowed, BoundsPolicy? policy, ICustomAction customAction, ILogger logger);

        void initSnapshotServiceSampleProcessorPool(int sampleProcessorPoolSize, int maxSampleProcessorTasksAllowed, BoundsPolicy? policy, ICustomAction customAction, ILogger logger);

		void initBCITransformProcessor(int poolSize, ILogger logger);

        void terminateBCITransformProcessor();

        void shutdownNow();

        void addThreadListener(AgentThreadListener listener);

		IAgentScheduledExecutorService getTransientEventChannelScheduler();

		/// <summary>
		/// Lets a caller check the global scheduler's state before calling getAgentGlobalScheduler.
		/// </summary>
		bool isAgentGlobalSchedulerInitialized();

		IAgentScheduledThreadPoolExecutor getAgentGlobalScheduler();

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
		/// Unlike the get methods, this one is named create and returns a cloud-instance-id
		/// scheduler.
		/// </summary>
		IAgentScheduledExecutorService createCloudInstanceIdGetterScheduler();

        IAgentScheduledExecutorService getProxyShutdownReqProcessor();

        IAgentScheduledThreadPoolExecutor getHostNameRequestScheduler();
    }

}
