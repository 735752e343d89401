/*
 * Holds the node property that switches trace context propagation, registering itself with the
 * config manager at construction so configuration changes can drive the property setter. The
 * effective answer also depends on the bridge passed in: propagation reports enabled only when the
 * property is on and the bridge is not active.
 */
using AlviRel.Common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing
{
    /// <summary>
    /// Configuration for trace context propagation based on node properties.
    /// </summary>
	[NodePropertyListener(id = "TraceContextConfiguration")]
	public class TraceContextConfiguration
	{

		private const string TRACE_CONTEXT_PROPAGATION_ENABLED = "trace-context-propagation-enabled";
		private const bool DEFAULT_PROPAGATION_ENABLED = false;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.tracecontext.TraceContextPropagationConfiguration");

		private readonly OtelBridge otelBridge;

		 /// <summary>
		 /// Stays false, the C# default, until the setter is called.
		 /// </summary>
		 bool propagationEnabled;

		public TraceContextConfiguration(IConfigManager configManager, OtelBridge otelBridge)
		{
			this.otelBridge = otelBridge;
			configManager.registerConfigPropertyChangeListener(this);
		}

		public virtual bool isPropagationEnabled()
		{
			// With the property on but the bridge active, this returns false.
			return propagationEnabled && !otelBridge.isActive();
		}

		[NodeProperty(key = TRACE_CONTEXT_PROPAGATION_ENABLED, defaultValue = DEFAULT_PROPAGATION_ENABLED, description = "Enable or disable trace context propagation")]
	public virtual void setPropagationEnabled(bool propagationEnabled)
		{
			this.propagationEnabled = propagationEnabled;
			logger.Info($"{TRACE_CONTEXT_PROPAGATION_ENABLED} set to {propagationEnabled}");
		}
	}
}
