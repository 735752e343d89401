using com.alvirel.ee.agent.util.reflect;
using System;
using System.Threading;
namespace com.alvirel.ee.agent.appagent.services.analytics
{


	using IConfigChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using DotNetAgent = com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
	using NodeProperty = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodeProperty;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;
	using HTTPRequestDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.HTTPRequestDataGathererConfig;
	using IEndUserDataContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.IEndUserDataContext;
	using ServletRequest = com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.ServletRequest;
	using IExitCall = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IExitCall;
	using SQLParameterType = com.alvirel.ee.controller.api.dto.SQLParameterType;
	using ArrayStack = com.alvirel.ee.util.collections.ArrayStack;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	/// <summary>
	/// Collection point for analytics collector instances, both EXIT and ENTRY. Implements a pooling model to re-use the collector
	/// instances. Also, supports runtime configuration of maximum number of analytics collector instances. Acquired instances
	/// are validated against their generation.
	/// </summary> <seealso cref= IAnalyticsCollector</seealso>
	public class AnalyticsCollectorFactory
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.analytics.AnalyticsCollectorFactory");
		public const string ANALYTICS_COLLECTOR_FACTORY_LOGNAME = "com.alvirel.analytics.AnalyticsCollectorFactory";

		/// <summary>
		/// Singleton instance of the default collector. DefaultAnalyticsCollector is thread-safe - does not use any state. </summary> <seealso cref= IAnalyticsCollector</seealso>
		private static readonly IAnalyticsCollector DISABLED_COLLECTOR = new DisabledAnalyticsCollector();

		/// <summary>
		/// acquireAnalyticsCollector compares against this instance by reference to detect the
		/// disabled state.
		/// </summary>
		private static readonly CollectorDelegate DISABLE_DELEGATE = new DisabledCollectorDelegate();

		/// <summary>
		/// Single instance of self. Stateful and thread-safe.
		/// </summary>
		private static AnalyticsCollectorFactory _instance = new AnalyticsCollectorFactory();

		/// <summary>
		/// Default number of collectors allowed. To be changed dynamically via configSetProperty(key, value) method.
		/// </summary>
		private const int DEFAULT_MAX_COLLECTORS_ALLOWED = 2000;

		/// <summary>
		/// This flag is not read anywhere in this class.
		/// </summary>
		private const bool SHUTDOWN_ON_LIMIT = true;

		private readonly IConfigManager configManager;

		/// <summary>
		/// Each reconfigure installs a new object here; collectors tagged with an older one are
		/// dropped on release instead of being pooled.
		/// </summary>
		private volatile object currentGeneration;

		private CollectorDelegate currentDelegate = DISABLE_DELEGATE;

		private readonly ArrayStack cache = new ArrayStack();
		private readonly object @lock = new object();
		private int nCollectorsCached;
		/// <summary>
		/// Counts both pooled reuse and fresh creation; it goes down on release and when a creation
		/// fails.
		/// </summary>
		private volatile int nCollectorsInUse;
		private volatile int maxCollectorsAllowed = DEFAULT_MAX_COLLECTORS_ALLOWED;

		/// <summary>
		/// Only way to instantiate. But it is probably not required to be subclassed.
		/// Just use this to acquire and release instances.
		/// </summary>
		protected internal AnalyticsCollectorFactory()
		{
			// Left null if the agent kernel is unreachable, in which case getAgentInformation
			// would fail when a delegate is asked to create a collector.
			IConfigManager configManager = null;
			try
			{
				configManager = DotNetAgent.Kernel.getConfigManager();

				// The factory registers itself so that property-change notifications can reach
				// setAnalyticsCollectorInstanceLimit.
				configManager.registerConfigPropertyChangeListener(this);

			}
            catch (Exception)
			{
				// this case is for unit tests which can operate without Config Manager.
			}
			this.configManager = configManager;
		}


		/// <returns> the singleton collector factory instance </returns>
		public static AnalyticsCollectorFactory getInstance()
        {
	        return _instance;
        }

		/// <summary>
		/// Releases a collector instance either back to the factory for re-use or marks it for GC if the instance is from a previous generation of instances.
		/// <para>
		/// This method clears the collector before it is pooled again.
		/// </para>
		/// </summary>
		/// <param name="collector"> the collector instance to release for re-use. </param>
		/// <seealso cref= #acquireAnalyticsCollector() </seealso>
		public virtual void releaseAnalyticsCollector(IAnalyticsCollector collector)
		{

			logger.Debug($"Releasing analytics collector {collector}");

			// The shared disabled collector was never counted as in use, so releasing it must not
			// decrement the counter.
			if (collector == null || collector == DISABLED_COLLECTOR)
				return;

            // Clearing happens outside the lock so that it does not hold up other threads.
            collector.clear();

            lock (@lock)
            {
                // The counter is decremented even when the collector is from an old generation and
                // is not pooled.
                nCollectorsInUse--;

                // Reference comparison against the live generation; after a reconfigure, stale
                // collectors are left for garbage collection.
                if (collector.factoryTag == currentGeneration)
                {
                    cache.push(collector);
                    nCollectorsCached++;
                }
            }
		}

		/// <summary>
		/// <para>
		///  Acquire an instance of the collector that is tagged with the current configuration generation. If the factory has no capacity, it will return a disabled no-op collector instance that will silently
		/// not do anything (and by design keep the factory in a disabled state (in essence suspend analytics collection).
		/// </para>
		/// </summary>
		/// <returns> current generation analytics collector </returns>
		/// <seealso cref= #releaseAnalyticsCollector </seealso>
		public virtual IAnalyticsCollector acquireAnalyticsCollector()
		{
			// The delegate is read once into a local so that a concurrent reconfigure cannot
			// change it partway through this call.
			var captureDelegate = currentDelegate;
			if (captureDelegate == DISABLE_DELEGATE)
			{
				return DISABLED_COLLECTOR;
			}

			bool overLimit = false;

			IAnalyticsCollector collector;

			lock (@lock)
			{
				// Pooled collectors are reused before the limit is checked, because they are
				// already inside it.
				if (nCollectorsCached > 0)
				{
					nCollectorsCached--;
					nCollectorsInUse++;
					var analyticsCollector = (IAnalyticsCollector)cache.pop();
					logger.Debug($"Acquired cache analytics collector {analyticsCollector} ");
					return analyticsCollector;
				}
				else
				{
					// The slot is reserved under the lock before creation, so concurrent callers
					// cannot overshoot the limit; with a limit of 2000 and 2000 in use, the next
					// caller is over the limit.
					if (nCollectorsInUse < maxCollectorsAllowed)
					{
						nCollectorsInUse++;
					}
					else
					{
						overLimit = true;
					}
				}
			}

			if (overLimit)
			{
				logger.Error($"Bounds [{this.maxCollectorsAllowed}] exceeded creating analytics collector. Disabling Analytics Collection.");

				// Hitting the limit disables collection until a different delegate is configured,
				// not only for this one call.
				shutdownAnalyticsCollection();

				return DISABLED_COLLECTOR;
			}

			collector = null;

            try
            {
	            // Creation runs outside the lock; if a reconfigure happens meanwhile, the
	            // collector carries the new tag even though it came from the old delegate.
	            collector = captureDelegate.createNew(currentGeneration, getAgentInformation());
				if (collector == null)
				    logger.Debug("Null collector created by delegate");
            }
            catch (Exception e)
            {
	            logger.Error(e, $"Error creating analytics delegate. Disabling the DELEGATE: [{ReflectionUtility.getClassName(captureDelegate)}]");
	            shutdownAnalyticsCollection();
            }

            // Covers both a thrown exception and a null result, giving back the slot reserved
            // earlier.
            if (collector == null)
            {
	            lock (@lock)
	            {
		            nCollectorsInUse--;
	            }

	            collector = DISABLED_COLLECTOR;
            }

            logger.Debug($"Acquired analytics collector {collector} ");

            return collector;
        }

		/// <summary>
		/// Shuts down analytics collection by reconfiguring the factory with the disabled delegate.
		/// </summary>
		private void shutdownAnalyticsCollection()
		{


            // Passing null makes reconfigure install the disabled delegate.
            reconfigure(null);
		}

		private void reconfigure(CollectorDelegate @delegate)
        {
			// A fresh generation object makes every collector currently in use stale, so none of
			// them is pooled again on release.
			currentGeneration = new object();
			currentDelegate = @delegate ?? DISABLE_DELEGATE;

			// The pool is emptied but the in-use count is kept, because outstanding collectors
			// still decrement it when released.
			lock (@lock)
			{
				while (cache.Count != 0)
				{
					cache.pop();
				}
				nCollectorsCached = 0;
			}
		}

		public virtual void configure(CollectorDelegate @delegate)
		{
			// Reference comparison, so passing the same delegate again keeps the generation and
			// the pool unchanged.
			if (@delegate != currentDelegate)
			{
				reconfigure(@delegate);
				logger.Info($"Analytics configured with new delegate: [{currentDelegate.getDescription()}]");
			}
		}

		[NodeProperty(key = "max-analytics-collectors-allowed" , defaultValue = "2000" , description = "AnalyticsCollector instance limit")]
		public virtual void setAnalyticsCollectorInstanceLimit(string newLimit)
        {
            try
            {
                // A null string converts to 0, which the clamp then raises to 10.
                maxCollectorsAllowed = Convert.ToInt32(newLimit);
                // The result is clamped to the range 10 to 1,000,000; for example "5" becomes 10
                // and "5000000" becomes 1000000.
                maxCollectorsAllowed = Math.Max(maxCollectorsAllowed, 10);
                maxCollectorsAllowed = Math.Min(maxCollectorsAllowed, 1000000);
            }
            catch (FormatException)
            {
                // A value too large for an int throws OverflowException, which this handler does
                // not catch.
                if (logger.IsDebugEnabled)
                {
                    logger.Debug(
                        $"Non-integer value {newLimit} for property {"max-analytics-collectors-allowed"}, reverting to default value");
                }

                // Each of these writes is visible to other threads, so acquirers may briefly see
                // the unclamped parsed value.
                maxCollectorsAllowed = DEFAULT_MAX_COLLECTORS_ALLOWED;
            }
        }

		/// <returns> Current instance count </returns>
		public virtual int getCollectorsInUse()
		{
			return nCollectorsInUse;
		}

		protected internal virtual IAgentInformation getAgentInformation()
		{
			// A new wrapper is built on every collector creation; it reads values through the
			// channel each time rather than copying them.
			return new AgentInformation(configManager.getIConfigChannel());
		}

		/// <summary>
		/// Singleton disabled collector - thread-safe since invariant.
		/// </summary>
		private class DisabledAnalyticsCollector : IAnalyticsCollector
		{
			/// <summary>
			/// Its null tag never matches a generation, which also keeps it out of the pool.
			/// </summary>
			public DisabledAnalyticsCollector() : base(null)
			{
			}

            public override bool isEnabled()
			{
				return false;
			}

            public override void clear()
            {
            }
        }

		/// <summary>
		/// Creates the collector instances handed out by the factory.
		/// </summary>
        public interface CollectorDelegate
		{
			/// <summary>
			/// Thread-safe method to create a collector.
			/// </summary>
			IAnalyticsCollector createNew(object factoryTag, IAgentInformation agentInformation);

			string getDescription();
		}

		public interface IAgentInformation
		{
			bool isAgentEnabled();

			string getApplicationName();

			string getComponentName();

			string getNodeName();

			string getApplicationId();

			string getComponentId();

			string getNodeId();
		}

		private class DisabledCollectorDelegate : CollectorDelegate
        {
			public virtual IAnalyticsCollector createNew(object factoryTag, IAgentInformation agentInformation)
			{
				// Returns the shared disabled collector, which is never counted or pooled on
				// release.
				return DISABLED_COLLECTOR;
			}

			public virtual string getDescription()
			{
				return "Disabled Collector Delegate";
			}
		}

		private class AgentInformation : IAgentInformation
		{
			private readonly com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel;

			public AgentInformation( com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel)
			{
				this.configChannel = configChannel;
			}

			public virtual bool isAgentEnabled()
			{
				// "Enabled" here means only that communication with the controller is active.
				return configChannel.isControllerCommunicationActive();
			}

			public virtual string getApplicationName()
			{
				return configChannel.getApplicationName();
			}

			public virtual string getComponentName()
			{
				return configChannel.getComponentName();
			}

			public virtual string getNodeName()
			{
				return configChannel.getComponentNodeName();
			}

			public virtual string getApplicationId()
			{
				return configChannel.getApplicationID();
			}

			public virtual string getComponentId()
			{
				return configChannel.getComponentIDString();
			}

			public virtual string getNodeId()
			{
				return configChannel.getNodeIDString();
			}
		}
	}

}
