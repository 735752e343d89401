/*
 * Tracks the read-only-environment node property in static state. Building an instance registers
 * it with the config manager as a property change listener. setReadOnlyEnvironment is marked as
 * the setter for that property, and it records that a value arrived. Because the fields are
 * static, every instance and caller share one value.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{

	using NodeProperty = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodeProperty;
	using NodePropertyListener = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodePropertyListener;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	[NodePropertyListener(id = "ReadOnlyEnvironmentMarker")]
	public class ReadOnlyEnvironmentMarker
	{

		private const bool READ_ONLY_ENVIRONMENT_DEFAULT = false;

		private const string READ_ONLY_ENVIRONMENT = "read-only-environment";

		private static readonly ILogger logger = new LazyLogger(typeof(ReadOnlyEnvironmentMarker));

		/// <summary>
		/// Volatile, so threads reading through isReadOnlyEnvironmentNodePropertyEnabled see
		/// changes made by the setter.
		/// </summary>
		private static volatile bool isReadOnlyEnvironment = false;

		private static bool nodePropertySet = false;

		public ReadOnlyEnvironmentMarker(IConfigManager configManager)
		{
			configManager.registerConfigPropertyChangeListener(this);
		}

		public static bool isReadOnlyEnvironmentNodePropertyEnabled()
		{
			return isReadOnlyEnvironment;
		}


		[NodeProperty(key = READ_ONLY_ENVIRONMENT, defaultValue = false, description = "Set Read-only environment ")]
		public static void setReadOnlyEnvironment(bool val)
		{
			// Set on every call, even when the value is unchanged. This lets isNodePropertySet
			// tell a property set to false apart from one that was never set.
			nodePropertySet = true;
			// Logs and writes only when the value actually changes; repeated equal values stay
			// silent.
			if (isReadOnlyEnvironment != val)
			{
				logger.Info($"Setting node property [{READ_ONLY_ENVIRONMENT}] to {val}");
				isReadOnlyEnvironment = val;
			}
		}

		public static bool isNodePropertySet()
		{
			return nodePropertySet;
		}
	}
}
