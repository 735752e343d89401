/*
 * Holds the enable-async2-art switch for async 2.0 behaviour, which defaults to true. The
 * constructor registers the instance with the config manager as a property-change listener, and
 * isEnableAsync2ART returns whatever the tagged setter last stored.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	using com.alvirel.ee.agent.appagent.kernel.config.acnp;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;

	[NodePropertyListener(id = "AsyncConfiguration")]
	public class AsyncConfiguration
	{
		private readonly ILogger logger = new LazyLogger("com.alvirel.async.AsyncConfiguration");

		private bool enableAsync2ART = true;

		public AsyncConfiguration(IConfigManager configManager)
		{
			configManager.registerConfigPropertyChangeListener(this);
		}

		public virtual bool isEnableAsync2ART()
		{
			return enableAsync2ART;
		}

		[NodeProperty(key = "enable-async2-art", defaultValue = "true", description = "Enable async 2.0 art behavior")]
		public virtual void setEnableAsync20ART(bool enableAsync2ART)
		{
			this.enableAsync2ART = enableAsync2ART;
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Setting enableAsync2ART to [{enableAsync2ART}]");
			}
		}

	}

	public class AsyncConfigurationProperty
	{
		public const string ENABLE_ASYNC2_ART = "enable-async2-art";
		public const bool DEFAULT_ENABLE_ASYNC2_ART = true;

		/// <summary>
		/// The private constructor keeps this constants holder from being instantiated; its key and
		/// default repeat the NodeProperty attribute on the setter.
		/// </summary>
		private AsyncConfigurationProperty()
		{
		}
	}

}
