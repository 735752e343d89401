/*
 * Provides the shared base for exit point delegates: the init, start and stop hooks do nothing
 * unless overridden, and a volatile enabled flag starts true. Incoming configuration is logged at
 * debug level and then passed to the subclass's configureInternal. Each subclass supplies that
 * method and getName, which names the delegate in the log line for enable changes.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{

	using AgentBackendDiscoveryConfig = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.AgentBackendDiscoveryConfig;
	using IExitPointConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.IExitPointConfiguration;
	using IExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate;
	using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using IServiceConfig = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using ITransactionSnapshotServiceBase = com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotServiceBase;

	public abstract class AExitPointDelegate : IExitPointDelegate
	{

		/// <summary>
		/// Volatile, so a value written by setEnabled on one thread is seen by isEnabled on other
		/// threads. It starts true, so a delegate counts as enabled until it is switched off.
		/// </summary>
		private volatile bool enabled = true;

		private static readonly ILogger logger = new LazyLogger("com.alvirel.AExitPointDelegate");

		protected internal abstract void configureInternal(IExitPointConfiguration configuration, bool initialized);

		protected internal abstract string getName();

		protected AExitPointDelegate()
		{
		}

		public virtual void init(IServiceConfig serviceConfig, IConfigManager configManager)
		{
		}

		/// <summary>
		/// @{inheritDoc}
		/// </summary>
		public void configure(IExitPointConfiguration configuration, bool initialized)
		{

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Received exit point config: [{configuration.getBackendDiscoveryConfig()}]");
			}

			// configure is not virtual, so subclasses change configuration handling only through
			// configureInternal, and the debug log line comes before it.
			configureInternal(configuration, initialized);
		}

		public virtual void start(IBCIEngineService bciEngine, ITransactionSnapshotServiceBase snapshotService, bool isConstructorMode)
		{
		}

		public virtual void stop()
		{
		}

		public virtual void setEnabled(bool value)
		{

			this.enabled = value;

			// Logs on every call, even when the new value equals the old one.
			logger.Info($"Exit point delegate [{getName()}] enabled = {enabled}");
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}


	}

}
