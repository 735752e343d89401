/*
 * Keeps a reference to the agent's global scheduled executor, which it takes from the scheduler
 * manager at construction. It also has a polling frequency constant, a static logger shared by
 * every instance, and a private lock object that belongs to each instance.
 */
using dagger.@internal;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Concurrent;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.findentrypoint
{
	public class FindEntryPointScheduler
	{
		private readonly IAgentScheduledThreadPoolExecutor _schedulerManager;
		private const long _pollingFrequency = 60L; // 60 seconds

		private static readonly ILogger Log = new LazyLogger(typeof(FindEntryPointScheduler).Name);

		private readonly object _lockObject = new object();

		public FindEntryPointScheduler(IAgentSchedulerManager agentSchedulerManager)
		{
			_schedulerManager = agentSchedulerManager.getAgentGlobalScheduler();
		}
	}
}
