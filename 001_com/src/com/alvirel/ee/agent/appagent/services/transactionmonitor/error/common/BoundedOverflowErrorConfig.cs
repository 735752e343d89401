/*
 * Holds the process-wide switch for capturing bounded collection overflow errors, which is off by
 * default. The constructor registers the instance as a config property listener, and the
 * NodeProperty attribute binds the static setter to the enable key. Readers such as the overflow
 * handler see changes through the static getter.
 */
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	[NodePropertyListener(id="BoundedOverflowErrorConfig")]
	public class BoundedOverflowErrorConfig
	{

		private static readonly ILogger logger = new LazyLogger(typeof(BoundedCollectionOverflowError));

		private const bool BOUNDED_OVERFLOW_CAPTURE_DEFAULT_ENABLED_STATE = false;
		private const string ENABLE_BOUNDED_OVERFLOW_ERROR_COLLECTION = "enable-boundedcollection-overflow-capture";

		public BoundedOverflowErrorConfig(IConfigManager configManager)
		{
			configManager.registerConfigPropertyChangeListener(this);
		}

		/// <summary>
		/// Volatile, so a value written by the config listener is visible to threads that read it
		/// through isCaptureEnabled.
		/// </summary>
		private volatile static bool captureEnabled = BOUNDED_OVERFLOW_CAPTURE_DEFAULT_ENABLED_STATE;

		public static bool isCaptureEnabled()
		{
			return captureEnabled;
		}

		[NodeProperty(key=ENABLE_BOUNDED_OVERFLOW_ERROR_COLLECTION, defaultValue=BOUNDED_OVERFLOW_CAPTURE_DEFAULT_ENABLED_STATE,
			description="enable/disable Bounded Overflow Error capture")]
		public static void setCaptureEnabled(bool val)
		{
			// Logs and writes only on an actual change, so repeated identical updates stay silent.
			if (captureEnabled != val)
			{
				logger.Info($"Setting {ENABLE_BOUNDED_OVERFLOW_ERROR_COLLECTION} to {val}");
				captureEnabled = val;
			}
		}
	}

}
