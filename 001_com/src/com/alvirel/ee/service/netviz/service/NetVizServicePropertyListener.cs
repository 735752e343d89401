/*
 * Listens for NetViz configuration changes and turns them into calls on the collector service. The
 * constructor registers for a fixed list of service properties and also as a general listener.
 * Boolean node property changes for socket instrumentation go through changeProperty, and named
 * service property changes are dispatched in servicePropertyChanged. Each change is logged before
 * it is applied.
 */
using AlviRel.Agent;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.util.stringop;
using System;

namespace com.alvirel.ee.service.netviz.service
{
	[NodePropertyListener(id = "NetVizServicePropertyListener")]
	public class NetVizServicePropertyListener : IServicePropertyListener
	{
		public static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + typeof(NetVizServicePropertyListener).Name);

		private readonly INetVizCollectorService netVizService;

		public const string PROP_DS_DEBUG_ENABLED = "netviz.print.debugdata";

		public const string PROP_ENTRY_FLOWGROUPS_ENABLED = "netviz.enable.entry.flowgroups";

		public const string PROP_DPI_ENABLED = "netviz.dpi.enabled";

		public const string PROP_SOCKET_ENABLED = "socket-enabled";

		public const string ENABLE_NETVIZ_QE_MODE = "ENABLE_NETVIZ_QE_MODE";

		public const string PROP_NETVIZ_AGENT_HOST_ADDR = "netviz.agent.host.address";

		public const string PROP_NETVIZ_AGENT_PORT = "netviz.agent.api.service.port";

		/// <summary>
		/// Registration happens inside the constructor, so the listener can receive callbacks as
		/// soon as construction finishes.
		/// </summary>
		public NetVizServicePropertyListener(INetVizCollectorService netVizService)
		{
			this.netVizService = netVizService;
			IConfigManager configManager = netVizService.getAgentServiceContext().getKernel().getConfigManager();
			// The two minimum controller version keys are listed here as literals and have no
			// matching constants.
			string[] property = new string[]
			{
				"netviz.print.debugdata",
				"netviz.enable.entry.flowgroups",
				"netviz.dpi.enabled",
				"netviz.activeflowgroups.min.controller.version",
				"netviz.dpi.ipmetadata.min.controller.version",
				"netviz.agent.host.address",
				"netviz.agent.api.service.port"
			};
			// Registers only the listed keys under the DynamicService service name.
			configManager.registerConfigPropertyChangeListener("DynamicService", property, this);
			configManager.registerConfigPropertyChangeListener(this);
		}

		[NodeProperty(key = "socket-enabled", defaultValue = "false", description = "Sets whether socket instrumentation should or should not be done without restarting the application")]
		public virtual void changeProperty(bool newPropertyValue)
		{
			log.Info($"NetViz: Node Property received setting {PROP_SOCKET_ENABLED} to {newPropertyValue}");
			toggleNetvizStateIfNecessary(newPropertyValue);
		}

		/// <summary>
		/// The outer check skips all work when disabling a service that is not enabled. Enabling an
		/// already enabled service whose monitoring is active also does nothing.
		/// </summary>
		private void toggleNetvizStateIfNecessary(bool enable)
		{
			if (enable || netVizService.isEnabled())
			{
				// Already running but with monitoring off: monitoring is resumed rather than the
				// service being restarted.
				if (enable && netVizService.isEnabled() && netVizService.isMonitoringDisabled())
				{
					netVizService.enableMonitoring();
				}
				// Not running yet: the full service is started.
				if (enable && !netVizService.isEnabled())
				{
					netVizService.startNetvizDS();
				}
				// Running and asked to disable: the service is switched off without a restart.
				if (!enable && netVizService.isEnabled())
				{
					netVizService.hotDisable();
				}
			}
		}

		/// <summary>
		/// Unparsable input falls back to the given default.
		/// </summary>
		private bool parseBooleanPropertyValue(string newPropertyValue, bool defaultValue)
		{
			return StringOperations.safeParseBoolean(newPropertyValue, defaultValue);
		}

		/// <summary>
		/// Each key is tested in its own if statement, so one call acts on at most the single
		/// matching property.
		/// </summary>
		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			bool enabled = netVizService.isEnabled();
			log.Info($"NetViz: Service Property received setting {propertyName} to {newPropertyValue}");
			// The fallback here is the service's current enabled state, so an unparsable value
			// prints debug info only while the service is enabled.
			if ("netviz.print.debugdata".Equals(propertyName) && parseBooleanPropertyValue(newPropertyValue, enabled))
			{
				netVizService.printDebugInfo();
			}
			if ("netviz.agent.host.address".Equals(propertyName))
			{
				netVizService.getNetVizAgentConnectionManager().changeNetworkAgentHostAddress(newPropertyValue);
			}
			if ("netviz.agent.api.service.port".Equals(propertyName))
			{
				netVizService.getNetVizAgentConnectionManager().changeNetworkAgentPort(newPropertyValue);
			}
			if ("netviz.enable.entry.flowgroups".Equals(propertyName))
			{
				// Unparsable values default to enabling entry flow groups.
				if (parseBooleanPropertyValue(newPropertyValue, true))
				{
					netVizService.enableUnmappedEntryFlowgroup();
				}
				else
				{
					netVizService.disableUnmappedEntryFlowgroup();
				}
			}
			if ("netviz.dpi.enabled".Equals(propertyName))
			{
				// Unparsable values default to disabling DPI.
				if (parseBooleanPropertyValue(newPropertyValue, false))
				{
					netVizService.enableDPI();
				}
				else
				{
					netVizService.disableDPI();
				}
			}
			if ("netviz.activeflowgroups.min.controller.version".Equals(propertyName))
			{
				// The raw string is passed on unparsed; the active flow group manager interprets
				// it.
				netVizService.getActiveFlowGroupManager().setSupportedControllerVersion(newPropertyValue);
			}
			if ("netviz.dpi.ipmetadata.min.controller.version".Equals(propertyName))
			{
				// Same as above, but applied to the flow group registry instead of the manager.
				netVizService.getFlowGroupRegistry().setSupportedControllerVersion(newPropertyValue);
			}
		}
	}
}
