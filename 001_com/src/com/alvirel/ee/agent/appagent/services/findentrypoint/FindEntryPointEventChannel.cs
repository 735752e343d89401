/*
 * Serves as a schedulable agent task (IAgentRunnable) for find-entry-point call graph events, and
 * holds the configuration channel it obtains from the config manager when it is built. The logger
 * is static, so every instance shares it. run, reportEvent and clearMaps are virtual, so
 * subclasses can replace them; here they return without changing any state.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.logging;
using ILogger = AlviRel.Log.ILogger;

using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.findentrypoint
{
	using com.alvirel.ee.agent.appagent.kernel.config.acnp;
	using dagger.@internal;

	public class FindEntryPointEventChannel : IAgentRunnable
	{
		private static readonly ILogger logger = new LazyLogger(typeof(FindEntryPointEventChannel));
		private readonly IConfigurationChannel configChannel;
		private const int MAX_UNIQUE_SAMPLES = 100;
		private const string LIMIT_REACHED = "max-call-graph-limit-reached";

		public FindEntryPointEventChannel(IConfigManager configManager)
		{
			configChannel = configManager.getIConfigChannel();
		}

		public virtual void run()
		{

		}

		public virtual void reportEvent(CallGraph callGraph)
		{

		}

		public virtual void clearMaps()
		{

		}
	}
}
