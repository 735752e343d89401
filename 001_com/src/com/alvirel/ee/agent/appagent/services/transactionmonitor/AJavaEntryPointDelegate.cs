/*
 * Base for entry point delegates that keeps the TransactionMonitoringService behind a dagger.Lazy
 * wrapper, so subclasses get the service only when they first ask for it rather than at
 * construction.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{


	using AEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AEntryPointDelegate;

	/// <summary>
	/// The Java-side implementation of the entry point delegate-model.
	/// </summary>
	public abstract class AJavaEntryPointDelegate : AEntryPointDelegate
	{

		protected internal readonly dagger.Lazy<TransactionMonitoringService> transactionMonitoringService;

		public AJavaEntryPointDelegate(dagger.Lazy<TransactionMonitoringService> transactionMonitoringService)
		{
			this.transactionMonitoringService = transactionMonitoringService;
		}

	}

}
