/*
 * Builds and owns the agent's scheduled thread pools, each created through a replaceable
 * AgentSchedulerThreadPoolExecutorFactory, and hands them out through getters that throw
 * InvalidOperationException until the matching initializer has run. init must run first because it
 * stores the factory and logger that createScheduler and the proxy initializers depend on; the
 * snapshot, proxy and BCI pools are added later by their own initializers. Some roles share one
 * pool: bt registration and outlier evaluation reuse the global pool, and metric aggregation
 * reuses the metric reporter pool. Every pool receives the shared listener list and this object as
 * its measurer provider, and shutdownNow stops the pools it holds and clears their fields.
 */
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.configuration.impl
{
	using AgentExecutorFactory = com.alvirel.ee.util.csspecific.scheduler.AgentExecutorFactory;
	using BoundsPolicy = com.alvirel.ee.util.collections.bounded.BoundsPolicy;
	using ICustomAction = com.alvirel.ee.util.collections.bounded.safety.ICustomAction;
	using ExecutorFactory = com.alvirel.ee.util.csspecific.scheduler.ExecutorFactory;
	using IAgentRunnableMeasurer = com.alvirel.ee.util.csspecific.scheduler.IAgentRunnableMeasurer;
	using IAgentSchedulerMeasurerProvider = com.alvirel.ee.util.csspecific.scheduler.IAgentSchedulerMeasurerProvider;
	using SystemUtils = com.alvirel.ee.util.system.SystemUtils;
	using AgentThreadListener = com.alvirel.ee.agent.configuration.spi.AgentThreadListener;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using IAgentScheduledThreadPoolExecutor = com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor;
	using ILogger = AlviRel.Log.ILogger;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	/// <summary>
	/// Inherits ThreadPoolIdentifier so pool names such as GLOBAL_POOL can be used unqualified, and
	/// implements the measurer provider interface so each pool it creates can ask it for the
	/// current runnable measurer.
	/// </summary>
	internal class AgentSchedulerManagerInstance : ThreadPoolIdentifier, IAgentSchedulerManager, IAgentSchedulerMeasurerProvider
	{

		/// <summary>
		/// Bounds for the metric reporting pool size read from the property below: values are
		/// clamped to the range 2 to 8, and 2 is used when the property is absent or not a number.
		/// </summary>
		public const int DEFAULT_ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY_VALUE = 2;
		public const int DEFAULT_ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY_MAX_VALUE = 8;
		private const string ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY = "alvirel.metric.reporting.thread.pool.size";

		/// <summary>
		/// Size of the global pool, which after init also serves bt registration and outlier
		/// evaluation.
		/// </summary>
		private const int GLOBAL_THREAD_POOL_SIZE = 2;
		private AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory;
		private IAgentScheduledThreadPoolExecutor globalScheduler;
		/// <summary>
		/// The same list object is passed to every factory call, and shutdownNow notifies everyone
		/// in it.
		/// </summary>
		private readonly IList<AgentThreadListener> listeners = CollectionHelper.createCopyOnWriteList<AgentThreadListener>();
		/// <summary>
		/// After init, btRegistration and outlierEvaluator point at globalScheduler and
		/// metricAggregator points at metricReporter; the other fields each hold a pool of their
		/// own or stay null until their initializer runs.
		/// </summary>
		private IAgentScheduledThreadPoolExecutor btRegistration;
		private IAgentScheduledThreadPoolExecutor metricReporter;
		private IAgentScheduledThreadPoolExecutor metricAggregator;
		private IAgentScheduledThreadPoolExecutor outlierEvaluator;
		private IAgentScheduledThreadPoolExecutor sampler;
		private IAgentScheduledThreadPoolExecutor coalescableScheduler;
		private IAgentScheduledThreadPoolExecutor sampleProcessor;
		private IAgentScheduledThreadPoolExecutor hotspotProcessor;
		private IAgentScheduledThreadPoolExecutor topBackendsProcessor;
		private IAgentScheduledThreadPoolExecutor proxyAsyncMsgProcessor;
		private IAgentScheduledThreadPoolExecutor proxyAsyncReqProcessor;
		private IAgentScheduledThreadPoolExecutor bciTransformProcessor;
		private IAgentScheduledThreadPoolExecutor proxyControlReqProcessor;
		private IAgentScheduledThreadPoolExecutor proxyShutdownReqProcessor;
		private IAgentScheduledThreadPoolExecutor hostNameRequestScheduler;
		/// <summary>
		/// Size of each pool that createCloudInstanceIdGetterScheduler builds; those pools are not
		/// stored in any field.
		/// </summary>
		private const int CLOUD_INSTANCE_ID_GETTER_THREAD_POOL_SIZE = 3;
		private IAgentScheduledThreadPoolExecutor transientEventChannelScheduler;
		
		/// <summary>
		/// Volatile so that a measurer set on one thread is seen by other threads reading it
		/// through getAgentRunnableMeasurer, including after the pools were created.
		/// </summary>
		private volatile IAgentRunnableMeasurer runnableMeasurer;

		/// <summary>
		/// Set only by init; the other initializers take their own logger argument, while
		/// createCloudInstanceIdGetterScheduler uses this stored one.
		/// </summary>
		private ILogger logger;


        /// <summary>
        /// Leaves every field null; init must be called before any pool can be created or fetched.
        /// </summary>
        public AgentSchedulerManagerInstance ()
        {
        }

		/// <summary>
		/// Constructs and initializes in one step, the same as the parameterless constructor
		/// followed by init.
		/// </summary>
		public AgentSchedulerManagerInstance(ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory)
		{
			init(logger, schedulerThreadPoolExecutorFactory);
		}

		/// <summary>
		/// Creates three independently sized proxy pools with the factory stored by init or
		/// initProxyCoreScheduler; without either, the null factory makes createScheduler throw
		/// NullReferenceException. Calling again replaces the references without stopping the
		/// earlier pools.
		/// </summary>
		public virtual void initProxySchedulers(int asyncMsgThreadCount, int asyncReqThreadCount, int shutdownReqThreadCount, ILogger logger)
		{
			proxyAsyncMsgProcessor = createScheduler(asyncMsgThreadCount, PROXY_ASYNC_MSG_POOL, logger);
			proxyAsyncReqProcessor = createScheduler(asyncReqThreadCount, PROXY_ASYNC_REQ_POOL, logger);
			proxyShutdownReqProcessor = createScheduler(shutdownReqThreadCount, PROXY_SHUTDOWN_REQ_POOL, logger);
		}

		/// <summary>
		/// Stores the factory and calls its init, so this can run before init; it does not set the
		/// logger field, so createCloudInstanceIdGetterScheduler still relies on init for that.
		/// </summary>
		public virtual void initProxyCoreScheduler(int reqThreadCount, ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory)
		{
			this.schedulerThreadPoolExecutorFactory = schedulerThreadPoolExecutorFactory;
			schedulerThreadPoolExecutorFactory.init(logger);
			proxyControlReqProcessor = createScheduler(reqThreadCount, PROXY_CONTROL_REQ_POOL, logger);
		}

		/// <summary>
		/// The factory is initialized before the first createScheduler call because every pool is
		/// built through it. The alias assignments mean the global pool is returned by three
		/// getters and the metric reporter pool by two, and shutdownNow reaches each shared pool
		/// once per field.
		/// </summary>
		public virtual void init(ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory)
		{
			this.logger = logger;
			this.schedulerThreadPoolExecutorFactory = schedulerThreadPoolExecutorFactory;
			schedulerThreadPoolExecutorFactory.init(logger);
			globalScheduler = createScheduler(GLOBAL_THREAD_POOL_SIZE, GLOBAL_POOL, logger);
			btRegistration = globalScheduler;
			outlierEvaluator = globalScheduler;
			// Pool size comes from the system property, clamped to 2 to 8 by
			// getMetricReportingThreadPoolSize.
			metricReporter = createScheduler(getMetricReportingThreadPoolSize(logger), METRIC_REPORTER, logger);
			metricAggregator = metricReporter;
			transientEventChannelScheduler = createScheduler(1, TRANSIENT_EVENT_CHANNEL, logger);
			hotspotProcessor = createScheduler(1, HOTSPOT_PROCESSOR, logger);
			topBackendsProcessor = createScheduler(1, TOP_BACKENDS_PROCESSOR, logger);
			hostNameRequestScheduler = createScheduler(2, HOSTNAME_REQUEST_SCHEDULER, logger);
		}

		/// <summary>
		/// policy may be null; it goes with the task limit and customAction to the bounded
		/// createScheduler overload, while the coalescable pool is built with one thread through
		/// the plain overload.
		/// </summary>
		public virtual void initSnapshotServiceSamplerPool(int samplerPoolSize, int maxSamplerTasksAllowed, BoundsPolicy? policy, ICustomAction customAction, ILogger logger)
		{
			sampler = createScheduler(samplerPoolSize, maxSamplerTasksAllowed, policy, customAction, CSS_POOL, logger);
			sampler.setGuardAgainstNanoTimeInconsistencies();
			coalescableScheduler = createScheduler(1, COALESCABLE_SAMPLER, logger);
			coalescableScheduler.setGuardAgainstNanoTimeInconsistencies();
		}

		/// <summary>
		/// Same pattern as initSnapshotServiceSamplerPool, for the sample processor pool bounded by
		/// maxSampleProcessorTasksAllowed and policy, with the same nano time guard.
		/// </summary>
		public virtual void initSnapshotServiceSampleProcessorPool(int sampleProcessorPoolSize, int maxSampleProcessorTasksAllowed, BoundsPolicy? policy, ICustomAction customAction, ILogger logger)
		{
			sampleProcessor = createScheduler(sampleProcessorPoolSize, maxSampleProcessorTasksAllowed, policy, customAction, CGG_POOL, logger);
			sampleProcessor.setGuardAgainstNanoTimeInconsistencies();
		}

		/// <summary>
		/// Locks on this so concurrent callers create at most one pool; once it exists, later calls
		/// have no effect whatever poolSize they pass.
		/// </summary>
		public virtual void initBCITransformProcessor(int poolSize, ILogger logger)
		{
			lock (this)
			{
				if (bciTransformProcessor == null)
				{
					bciTransformProcessor = createScheduler(poolSize, BCI_TRANSFORM_PROCESSOR, logger);
				}
			}
		}

		/// <summary>
		/// Shares the lock with initBCITransformProcessor; clearing the field lets a later
		/// initBCITransformProcessor call build a fresh pool, and getBCITransformProcessor throws
		/// until then.
		/// </summary>
		public virtual void terminateBCITransformProcessor()
		{
			lock (this)
			{
				if (bciTransformProcessor != null)
				{
					bciTransformProcessor.shutdown();
					bciTransformProcessor = null;
				}
			}
		}

		/// <summary>
		/// Each pool is stopped in its own try so one failure does not keep the rest from stopping,
		/// and every field is cleared even when its shutdown threw. Each catch overwrites ex, so
		/// only the last failure is rethrown, with its cause attached. Pools shared by several
		/// fields, the global pool and the metric reporter pool, get shutdownNow once per field.
		/// </summary>
		public virtual void shutdownNow()
		{
			Exception ex = null;
			if (globalScheduler != null)
			{
				try
				{
					globalScheduler.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down global scheduler", e);
				}
				globalScheduler = null;
			}
			// Same pool as globalScheduler after init, so this is a second shutdownNow on that
			// object.
			if (btRegistration != null)
			{
				try
				{
					btRegistration.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down bt registration scheduler", e);
				}
				btRegistration = null;
			}

			if (metricReporter != null)
			{
				try
				{
					metricReporter.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down metric reporter", e);
				}
				metricReporter = null;
			}

			// Same pool as metricReporter after init.
			if (metricAggregator != null)
			{
				try
				{
					metricAggregator.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down metric aggregator", e);
				}
				metricAggregator = null;
			}

			if (outlierEvaluator != null)
			{
				try
				{
					outlierEvaluator.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down outlier evaluator", e);
				}
				outlierEvaluator = null;
			}

			if (sampler != null)
			{
				try
				{
					sampler.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down sampler", e);
				}
				sampler = null;
			}

			if (sampleProcessor != null)
			{
				try
				{
					sampleProcessor.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down sample processor", e);
				}
				sampleProcessor = null;
			}

			if (hotspotProcessor != null)
			{
				try
				{
					hotspotProcessor.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down hotspot processor", e);
				}
				hotspotProcessor = null;
			}

			if (transientEventChannelScheduler != null)
			{
				try
				{
					transientEventChannelScheduler.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down transient event channel scheduler", e);
				}
				transientEventChannelScheduler = null;
			}

			if (topBackendsProcessor != null)
			{
				try
				{
					topBackendsProcessor.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down top backends processor scheduler", e);
				}
				topBackendsProcessor = null;
			}

			if (proxyAsyncMsgProcessor != null)
			{
				try
				{
					proxyAsyncMsgProcessor.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down proxy async message processor", e);
				}
				proxyAsyncMsgProcessor = null;
			}

			if (proxyAsyncReqProcessor != null)
			{
				try
				{
					proxyAsyncReqProcessor.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down proxy async request processor", e);
				}
				proxyAsyncReqProcessor = null;
			}
			if (proxyShutdownReqProcessor != null)
			{
				try
				{
					proxyShutdownReqProcessor.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down proxy shutdown request processor", e);
				}
				proxyShutdownReqProcessor = null;
			}
			if (proxyControlReqProcessor != null)
			{
				try
				{
					proxyControlReqProcessor.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down proxy control request processor", e);
				}
				proxyControlReqProcessor = null;
			}
			if (hostNameRequestScheduler != null)
			{
				try
				{
					hostNameRequestScheduler.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down hostname request scheduler", e);
				}
				hostNameRequestScheduler = null;
			}
			if (coalescableScheduler != null)
			{
				try
				{
					coalescableScheduler.shutdownNow();
				}
				catch (Exception e)
				{
					ex = new Exception("Failed to shut down coalescable scheduler", e);
				}
				coalescableScheduler = null;
			}
			// Throwing here skips the listener loop below, so listeners get onShutdown only when
			// every pool stopped without error.
			if (ex != null)
			{
				throw ex;
			}

			// Runs after all fields above are cleared; bciTransformProcessor is not stopped here
			// but by terminateBCITransformProcessor, and the cloud instance id pools are not held
			// at all.
			foreach (AgentThreadListener ch in listeners)
			{
				ch.onShutdown();
			}
		}

		/// <summary>
		/// Appends to the list given to the factory and walked by shutdownNow; duplicates are not
		/// checked, so a listener added twice gets onShutdown twice.
		/// </summary>
		public virtual void addThreadListener(AgentThreadListener listener)
		{
			listeners.Add(listener);
		}

		/// <summary>
		/// Both overloads register this object as the pool's measurer provider so the pool can
		/// obtain the current runnableMeasurer from getAgentRunnableMeasurer; the factory must
		/// already have been set by init or initProxyCoreScheduler.
		/// </summary>
		private IAgentScheduledThreadPoolExecutor createScheduler(int poolSize, string name, ILogger logger)
		{
			IAgentScheduledThreadPoolExecutor scheduler = schedulerThreadPoolExecutorFactory.createExecutor(poolSize, name, listeners, logger);
			scheduler.setAgentSchedulerMeasurerProvider(this);
			return scheduler;
		}

		/// <summary>
		/// Bounded variant used by the snapshot pools; maxTasksAllowed, policy and customAction are
		/// passed to the factory unchanged.
		/// </summary>
		private IAgentScheduledThreadPoolExecutor createScheduler(int poolSize, int maxTasksAllowed, BoundsPolicy? policy, ICustomAction customAction, string name, ILogger logger)
		{
			IAgentScheduledThreadPoolExecutor scheduler = schedulerThreadPoolExecutorFactory.createExecutor(poolSize, maxTasksAllowed, policy, customAction, name, listeners, logger);
			scheduler.setAgentSchedulerMeasurerProvider(this);
			return scheduler;
		}

		/// <summary>
		/// Every getter below follows this pattern: it throws InvalidOperationException instead of
		/// returning null when the pool was never initialized or was cleared by shutdownNow.
		/// </summary>
		public virtual IAgentScheduledExecutorService getTransientEventChannelScheduler()
		{
			if (transientEventChannelScheduler == null)
			{
				throw new InvalidOperationException("Transient Event Channel Scheduler not initialized");
			}
			return transientEventChannelScheduler;
		}

		/// <summary>
		/// Unlike the getters this never throws, so callers can probe before init or after
		/// shutdownNow.
		/// </summary>
		public virtual bool isAgentGlobalSchedulerInitialized()
		{
			return globalScheduler != null;
		}

		public virtual IAgentScheduledThreadPoolExecutor getAgentGlobalScheduler()
		{
			if (globalScheduler == null)
			{
				throw new InvalidOperationException("Agent Scheduler not initialized");
			}
			return globalScheduler;
		}

		public virtual IAgentScheduledExecutorService getBtRegistration()
		{
			if (btRegistration == null)
			{
				throw new InvalidOperationException("BT Registration not initialized");
			}
			return btRegistration;
		}

		public virtual IAgentScheduledExecutorService getAgentOutlierEvaluator()
		{
			if (outlierEvaluator == null)
			{
				throw new InvalidOperationException("Outlier Evaluator not initialized");
			}
			return outlierEvaluator;
		}

		public virtual IAgentScheduledThreadPoolExecutor getSampler()
		{
			if (sampler == null)
			{
				throw new InvalidOperationException("Sampler not initialized");
			}
			return sampler;
		}

		public virtual IAgentScheduledThreadPoolExecutor getCoalescableScheduler()
		{
			if (coalescableScheduler == null)
			{
				throw new InvalidOperationException("Sampler not initialized");
			}
			return coalescableScheduler;
		}

		/// <summary>
		/// Also throws after terminateBCITransformProcessor until initBCITransformProcessor runs
		/// again.
		/// </summary>
		public virtual IAgentScheduledThreadPoolExecutor getBCITransformProcessor()
		{
			if (bciTransformProcessor == null)
			{
				throw new InvalidOperationException("BCITransformProcessor not initialized");
			}
			return bciTransformProcessor;
		}

		public virtual IAgentScheduledThreadPoolExecutor getSampleProcessor()
		{
			if (sampleProcessor == null)
			{
				throw new InvalidOperationException("Sample Processor not initialized");
			}
			return sampleProcessor;
		}

		public virtual IAgentScheduledExecutorService getAgentHotspotScheduler()
		{
			if (hotspotProcessor == null)
			{
				throw new InvalidOperationException("Hotspot processor not initialized");
			}
			return hotspotProcessor;
		}

		public virtual IAgentScheduledExecutorService getAgentMetricAggregator()
		{
			if (metricAggregator == null)
			{
				throw new InvalidOperationException("Metric Aggregator not initialized");
			}
			return metricAggregator;
		}

		public virtual IAgentScheduledExecutorService getAgentMetricReporter()
		{
			if (metricReporter == null)
			{
				throw new InvalidOperationException("Metric Reporter not initialized");
			}
			return metricReporter;
		}

		public virtual IAgentScheduledExecutorService getTopBackendsProcessor()
		{
			if (topBackendsProcessor == null)
			{
				throw new InvalidOperationException("Top Backends Processor not initialized");
			}
			return topBackendsProcessor;
		}

		public virtual IAgentScheduledExecutorService getProxyAsyncMsgProcessor()
		{
			if (proxyAsyncMsgProcessor == null)
			{
				throw new InvalidOperationException("Proxy Async Msg Processor not initialized");
			}
			return proxyAsyncMsgProcessor;
		}

		public virtual IAgentScheduledExecutorService getProxyAsyncReqProcessor()
		{
			if (proxyAsyncReqProcessor == null)
			{
				throw new InvalidOperationException("Proxy Async Req Processor not initialized");
			}
			return proxyAsyncReqProcessor;
		}

		public virtual IAgentScheduledExecutorService getProxyShutdownReqProcessor()
		{
			if (proxyShutdownReqProcessor == null)
			{
				throw new InvalidOperationException("Proxy Shutdown Req Processor not initialized");
			}
			return proxyShutdownReqProcessor;
		}

		public virtual IAgentScheduledExecutorService getProxyControlReqProcessor()
		{
			if (proxyControlReqProcessor == null)
			{
				throw new InvalidOperationException("Proxy Control Req Processor not initialized");
			}
			return proxyControlReqProcessor;
		}

		/// <summary>
		/// May be set before or after pools exist, since the pools hold this object as their
		/// provider rather than the measurer itself; null is stored as given.
		/// </summary>
		public virtual void setAgentRunnableMeasurer(IAgentRunnableMeasurer runnableMeasurer)
		{
			this.runnableMeasurer = runnableMeasurer;
		}

		public virtual IAgentRunnableMeasurer getAgentRunnableMeasurer()
		{
			return runnableMeasurer;
		}

		/// <summary>
		/// Builds a new three-thread pool on every call without storing it, so the caller owns it
		/// and must stop it, because shutdownNow does not reach it. It uses the logger saved by
		/// init.
		/// </summary>
		public virtual IAgentScheduledExecutorService createCloudInstanceIdGetterScheduler()
		{
			return schedulerThreadPoolExecutorFactory.createNonPauseExecutor(CLOUD_INSTANCE_ID_GETTER_THREAD_POOL_SIZE, logger, CLOUD_INSTANCE_ID_GETTER, listeners);
		}

		/// <summary>
		/// Worked example: property absent gives 2, "5" gives 5, "1" or "-3" gives 2, "20" gives 8,
		/// and "abc" is logged and gives 2. A number beyond the Int32 range makes Convert.ToInt32
		/// throw OverflowException, which the FormatException catch does not handle.
		/// </summary>
		protected internal virtual int getMetricReportingThreadPoolSize(ILogger logger)
		{
			int threadPoolSize = DEFAULT_ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY_VALUE;
			string @string = SystemUtils.getProperty(ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY);
			if (@string != null)
			{
				try
				{
					threadPoolSize = Convert.ToInt32(@string);
					if (threadPoolSize < DEFAULT_ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY_VALUE)
					{
						threadPoolSize = DEFAULT_ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY_VALUE;
					}
					else if (threadPoolSize > DEFAULT_ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY_MAX_VALUE)
					{
						threadPoolSize = DEFAULT_ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY_MAX_VALUE;
					}
				}
				catch (FormatException)
				{
					// threadPoolSize still holds the default here because the failed conversion
					// never assigned it.
					logger.Error($"Invalid {ALVIREL_METRIC_REPORTING_THREAD_POOL_SIZE_PROPERTY} property value: {@string}");
				}
			}
			return threadPoolSize;
		}

		/// <summary>
		/// Two-thread pool created by init.
		/// </summary>
		public virtual IAgentScheduledThreadPoolExecutor getHostNameRequestScheduler()
		{
			if (hostNameRequestScheduler == null)
			{
				throw new InvalidOperationException("hostname request Scheduler not initialized");
			}
			return hostNameRequestScheduler;
		}
	}
}
