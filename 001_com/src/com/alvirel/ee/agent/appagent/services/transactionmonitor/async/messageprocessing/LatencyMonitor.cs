/*
 * Holds a single on/off switch for end to end latency monitoring. The flag starts enabled, and
 * only configure can change it, by reading the enable-latency-monitoring property from a service
 * config; the constructor and servicePropertyChanged do nothing. Callers use isEnabled, which
 * reads the atomic flag, so a change made on one thread is visible to others.
 */
using AlviRel;
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using ILogger = AlviRel.Log.ILogger;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async.messageprocessing
{
	public class LatencyMonitor
	{
		/// <summary>
		/// Starts true, so monitoring counts as enabled before any configuration arrives.
		/// </summary>
		private readonly com.alvirel.ee.util.spi.IAgentAtomicBoolean enabled = new AgentAtomicBooleanImpl(true);

        [JavaNotImplemented]
		public LatencyMonitor(IConfigManager iConfigManager, IBCIEngineService bciEngine)
		{
		}

		public bool isEnabled()
		{
			return enabled.get();
		}

		public void configure(IServiceConfig serviceConfig)
		{

			ADMap<string, string> configProps = serviceConfig.getConfigProperties();
			// A null property map or a missing key leaves the flag as it was.
			if (configProps != null)
			{
				string enable = configProps.get("enable-latency-monitoring");
				if (enable != null)
				{
					setEnabledFromProp(enable);
				}
			}
		}

        [JavaNotImplemented]
        public void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)

        {
        }

		private void setEnabledFromProp(string propValue)
		{
			// The current flag is passed as the second argument to safeParseBoolean, and the
			// returned value is stored.
			bool wasEnabled = StringOperations.safeParseBoolean(propValue, enabled.get());
			enabled.set(wasEnabled);
			Log.Info($"End to End latency monitoring enabled [{enabled.get()}]");
		}

        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.LatencyMonitor");


	}
}
