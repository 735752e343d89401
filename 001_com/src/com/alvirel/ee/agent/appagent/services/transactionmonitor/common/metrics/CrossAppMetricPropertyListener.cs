/*
 * Decides whether service monitoring metrics may be sent, from two flags that must agree: the
 * controller supports the feature and the node property does not disable it. The constructor
 * registers the instance with the config manager, which calls the attributed setter for the node
 * property. Both flags are volatile, so reporting threads see updates without locking.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using NodeProperty = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodeProperty;
	using NodePropertyListener = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodePropertyListener;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	/// <summary>
	/// Property Listener For CrossApp Metrics.
	/// </summary>
	[NodePropertyListener(id = "CrossAppMetricPropertyListener")]
	public class CrossAppMetricPropertyListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CrossAppMetricPropertyListener");
		private volatile bool serviceMonitoringMetricsDisabledByNodeProperty = false;
		/// <summary>
		/// Starts false, so no service monitoring metrics go out until controller support is set to
		/// true.
		/// </summary>
		private volatile bool serviceMonitoringFeatureSupportedOnController;

		public CrossAppMetricPropertyListener(IConfigManager configManager)
		{
			configManager.registerConfigPropertyChangeListener(this);
		}

		[NodeProperty(key = "disable-service-monitoring-metrics", defaultValue = "false", description = "Flag for disabling generation of service monitoring metrics")]
		public virtual void setServiceMonitoringMetricsDisabled(bool disableFlag)
		{
			this.serviceMonitoringMetricsDisabledByNodeProperty = disableFlag;
		}

		public virtual void setServiceMonitoringFeatureSupportedOnController(bool value)
		{
			// Logs and writes only when the value changes, so repeated calls with the same value
			// stay silent.
			if (this.serviceMonitoringFeatureSupportedOnController != value)
			{
				logger.Info($"Setting value of Controller support for service monitoring to {value}");
				this.serviceMonitoringFeatureSupportedOnController = value;
			}
		}

		public virtual bool shouldSendServiceMonitoringMetrics()
		{
			// Example: controller support true and the property set to "true" gives false; both
			// must be favourable to send.
			return this.serviceMonitoringFeatureSupportedOnController && !this.serviceMonitoringMetricsDisabledByNodeProperty;
		}
	}
}
