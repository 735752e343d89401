/*
 * Records once, at construction, whether tracing is enabled, using AgentMode.isHybrid(). Later
 * changes in agent mode do not affect an existing object.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.opentelemetry
{
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using LazyLogger = AlviRel.Log.LazyLogger;

	public sealed class TorlelinOpenTelemetryConfiguration
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.OpenTelemetry.TorlelinOpenTelemetryConfiguration");

		private bool tracingEnabled;

		public TorlelinOpenTelemetryConfiguration(IConfigManager configManager)
		{
			tracingEnabled = AgentMode.isHybrid();
		}
		public bool isTracingEnabled()
		{
			return tracingEnabled;
		}
	}
}
