/*
 * Keeps what the find-entry-point configuration needs: the configuration channel, the agent's
 * global scheduler and a FindEntryPointScheduler, all taken in the constructor. Construction also
 * registers the instance as a config property change listener, so the config manager holds a
 * reference to it from then on.
 */
using dagger.@internal;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Concurrent;
using AlviRel.Log;
using AlviRel.Utils;

namespace com.alvirel.ee.agent.appagent.services.findentrypoint
{
	[NodePropertyListener(id = "FindEntryPointConfiguration")]
	public class FindEntryPointConfiguration
	{
		private readonly IAgentScheduledThreadPoolExecutor _schedulerManager;
		public const string FEP_DELIMITER = "#";

		private readonly FindEntryPointScheduler _findEntryPointScheduler;
		private readonly IConfigurationChannel _configChannel;

		private static readonly ILogger Log = new LazyLogger(typeof(FindEntryPointConfiguration).Name);

		/// <summary>
		/// Fifteen minutes in milliseconds: 15 × 60 × 1000 = 900000.
		/// </summary>
		public static long FIFTEEN_MIN_IN_MILLIS = TimeUnitExtensions.toMillis(AlviRel.Utils.TimeUnit.MINUTES, 15L);

		/// <summary>
		/// Starts false; volatile so that a read on another thread sees the latest value written.
		/// </summary>
		private volatile bool running = false;

		public FindEntryPointConfiguration(IConfigManager configManager, IAgentSchedulerManager agentSchedulerManager, FindEntryPointScheduler findEntryPointScheduler)
		{
			configManager.registerConfigPropertyChangeListener(this);
			_configChannel = configManager.getIConfigChannel();
			_schedulerManager = agentSchedulerManager.getAgentGlobalScheduler();
			_findEntryPointScheduler = findEntryPointScheduler;
		}

		public virtual bool isRunning()
		{
			return running;
		}
	}
}
