/*
 * Implements the threads delegate contract with members that take no action: configuration, start,
 * stop and change notifications return without effect, and getConfig returns null.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.retransformation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.fork
{
	public class ForkingThreadsDelegate : IThreadsDelegate
	{
		public void configure(IServiceConfig serviceConfig)
		{
		}

		/// <summary>
		/// Callers get null rather than an empty config, so any use of the result must handle null.
		/// </summary>
		public CustomActivityRulesConfig getConfig()
		{
			return null;
		}

		public void initConfigureAndStart(CustomActivityRulesConfig config, BCIFixerService bciFixerService, IBCIEngineService bciEngine)
		{
		}

		public void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
		}

		public void switchInstrumentationStrategy(bool useConstructorInstrumentation)
		{
		}

		public void defineTransformationRulesInPremain()
		{
		}

		/// <summary>
		/// This start overload ignores its engine argument and begins no instrumentation.
		/// </summary>
		public void start(IBCIEngineService bciEngine)
		{
		}

		/// <summary>
		/// Internal, unlike the other members, so it cannot serve as an implicit interface
		/// implementation and is reachable only within the assembly.
		/// </summary>
		internal void serviceConfigChanged(IServiceConfigData serviceConfigData)
		{
		}

		/// <summary>
		/// This start overload also ignores all its arguments, including the async metrics flag.
		/// </summary>
		public void start(BCIFixerService bciFixerService, IBCIEngineService bciEngine, bool newAsyncMetricsEnabled)
		{
		}

		public void init(IServiceConfig serviceConfig, IConfigManager configManager)
		{

		}

		public void stop()
		{
		}
	}
}
