/*
 * Holds two process-wide settings for nested exception message matching in static volatile fields:
 * whether it is enabled (default off) and how deep to look (default 10). The static setters carry
 * NodeProperty attributes naming the property keys and defaults. The constructor registers the
 * instance as a listener with the config manager, and readers call the static getters.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	[NodePropertyListener(id = "IgnoreNestedExceptionMessageConfig")]
	public class IgnoreNestedExceptionMessageConfig
	{
		private static readonly ILogger logger = new LazyLogger(typeof(IgnoreNestedExceptionMessageConfig));
		private const bool IGNORE_NESTED_EXCEPTION_MESSAGE_DEFAULT = false;
		private static volatile bool propertyEnabled = false;
		private const string IGNORE_NESTED_EXCEPTION_MESSAGE = "enable-ignore-nested-exception-message";
		private const int NESTED_EXCEPTION_MESSAGE_DEPTH_DEFAULT = 10;
		private static volatile int depth = NESTED_EXCEPTION_MESSAGE_DEPTH_DEFAULT;
		private const string NESTED_EXCEPTION_MESSAGE_DEPTH = "nested-exception-message-depth";

		public IgnoreNestedExceptionMessageConfig(IConfigManager configManager)
		{
			configManager.registerConfigPropertyChangeListener(this);
		}

		public static bool isPropertyEnabled()
		{
			return propertyEnabled;
		}

		[NodeProperty(key = IGNORE_NESTED_EXCEPTION_MESSAGE, defaultValue = IGNORE_NESTED_EXCEPTION_MESSAGE_DEFAULT, description = "enable/disable Ignore Nested Exception Message")]
		public static void setPropertyEnabled(bool val)
		{
			// Logs and writes only on an actual change, so repeated identical values stay quiet.
			if (propertyEnabled != val)
			{
				logger.Info($"Setting {IGNORE_NESTED_EXCEPTION_MESSAGE} to {val}");
				propertyEnabled = val;
			}
		}

		public static int getDepth()
		{
			return depth;
		}

		[NodeProperty(key = NESTED_EXCEPTION_MESSAGE_DEPTH, defaultValue = NESTED_EXCEPTION_MESSAGE_DEPTH_DEFAULT, description = "set maximum depth to look into Nested Exception cause list")]
		public static void setDepth(int val)
		{
			// Values below 1 are logged and ignored, keeping the previous depth, so depth stays at
			// least 1.
			if (val < 1)
			{
				logger.Info("Maximum depth to look into Nested Exception must be greater than 1.");
				return;
			}
			if (depth != val)
			{
				logger.Info($"Setting {NESTED_EXCEPTION_MESSAGE_DEPTH} to {val}");
				depth = val;
			}
		}
	}
}
