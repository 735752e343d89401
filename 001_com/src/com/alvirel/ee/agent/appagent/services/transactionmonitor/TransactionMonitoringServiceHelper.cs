/*
 * Registers the .NET-specific entry-point and exit-point delegates with
 * TransactionMonitoringService, keyed by entry-point type strings, exit-point types, or plain
 * names for generic backends. Entry-point and generic exit delegates go through static setters on
 * the service class, while typed exit delegates go through the service instance passed in, so that
 * instance must be non-null. The wider public overload funnels into the narrower static method, so
 * both register the same set of delegates. The helper also keeps one service reference from
 * construction for its instance members.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
	using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;
	using IEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate;
	using IExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate;
	using ASPDotNetEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.asp.ASPDotNetEntryPointDelegate;
	using ADODOTNETExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.ADODOTNETExitPointDelegate;
	using HTTPExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.HTTPExitPointDelegate;
	using MessagingExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.MessagingExitPointDelegate;
	using POCOEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco.POCOEntryPointDelegate;
	using CustomCorrelationEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco.CustomCorrelationEntryPointDelegate;
	using DotNetJMSEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.jms.DotNetJMSEntryPointDelegate;
	using DotNetRemotingEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.remoting.DotNetRemotingEntryPointDelegate;
	using RemotingExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.remoting.RemotingExitPointDelegate;
	using ServiceFabricExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.serviceFabric.ServiceFabricExitPointDelegate;
	using SOAPExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.SOAPExitPointDelegate;
	using ASPDotNetWebServiceEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.webservices.ASPDotNetWebServiceEntryPointDelegate;
	using WCFEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.wcf.WCFEntryPointDelegate;
	using WCFExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.WCFExitPointDelegate;
	using MongoDBExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.MongoDBExitPointDelegate;
	using TransactionEntryPointTypeString = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using IServiceConfigData = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfigData;
	using TransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor;
	using IAgentDelegate = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IAgentDelegate;
	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// Companion to one TransactionMonitoringService, created with the service it works for; its
	/// registration methods are static and take the service as an argument instead of using the
	/// stored one.
	/// </summary>
	internal class TransactionMonitoringServiceHelper
	{
		/// <summary>
		/// The service this helper was built for; readonly, so it cannot be pointed at another
		/// service after construction.
		/// </summary>
		private readonly TransactionMonitoringService tms;

		internal TransactionMonitoringServiceHelper(TransactionMonitoringService tms)
		{
			this.tms = tms;
		}

		internal static void setTxFilePath(TransactionMonitoringService tms)
		{
		}

		internal static string getTransactionConfigFilePathStatic(TransactionMonitoringService tms)
		{
			return "";
		}

		internal virtual void initTransactionXMLFilePath()
		{
		}

		/// <summary>
		/// Registers seven entry-point delegates, six typed exit-point delegates and two generic
		/// exit-point delegates, in that order. Every call builds a new delegate object for each
		/// key, so a second call hands the service fresh instances rather than the ones from the
		/// first call.
		/// </summary>
		internal static void putEntryAndExitPointDelegates(TransactionMonitoringService tms, ADConcurrentHashMap<string, IEntryPointDelegate> entryPointDelegates, IExitPointDelegate[] exitPointDelegates, ADConcurrentHashMap<string, IExitPointDelegate> genericExitPointDelegates)
		{
			TransactionMonitoringService.setEntryPointDelegate(TransactionEntryPointTypeString.ASP_DOTNET, new ASPDotNetEntryPointDelegate());
			TransactionMonitoringService.setEntryPointDelegate(TransactionEntryPointTypeString.ASP_DOTNET_WEB_SERVICE, new ASPDotNetWebServiceEntryPointDelegate());
			TransactionMonitoringService.setEntryPointDelegate(TransactionEntryPointTypeString.DOTNET_REMOTING, new DotNetRemotingEntryPointDelegate());
			TransactionMonitoringService.setEntryPointDelegate(TransactionEntryPointTypeString.WCF, new WCFEntryPointDelegate());
			TransactionMonitoringService.setEntryPointDelegate(TransactionEntryPointTypeString.POCO, new POCOEntryPointDelegate());
			TransactionMonitoringService.setEntryPointDelegate(TransactionEntryPointTypeString.DOTNET_JMS, new DotNetJMSEntryPointDelegate());
			// The POJO entry-point key is served by the custom-correlation delegate, not by the
			// plain-object delegate used for the POCO key above.
			TransactionMonitoringService.setEntryPointDelegate(TransactionEntryPointTypeString.POJO, new CustomCorrelationEntryPointDelegate());

			// Typed exit points use the instance setter, so this is the first line that needs a
			// non-null tms; if tms is null, the seven entry-point delegates above are already
			// registered when the call fails.
			tms.setExitPointDelegate(TransactionExitPointType.HTTP, new HTTPExitPointDelegate());
			tms.setExitPointDelegate(TransactionExitPointType.WCF, new WCFExitPointDelegate());
			tms.setExitPointDelegate(TransactionExitPointType.WEB_SERVICE, new SOAPExitPointDelegate());
			tms.setExitPointDelegate(TransactionExitPointType.ADODOTNET, new ADODOTNETExitPointDelegate());
			tms.setExitPointDelegate(TransactionExitPointType.JMS, new MessagingExitPointDelegate());
			// The remoting exit delegate is registered under the DOTNETRemoting exit type, pairing
			// with the remoting entry delegate registered under DOTNET_REMOTING above.
			tms.setExitPointDelegate(TransactionExitPointType.DOTNETRemoting, new RemotingExitPointDelegate());

			// Generic exit delegates are keyed by display strings rather than an enum value, so a
			// lookup must use exactly "Mongo DB" or "Azure Service Fabric", spaces included.
			TransactionMonitoringService.setGenericExitPointDelegate("Mongo DB", new MongoDBExitPointDelegate());
			TransactionMonitoringService.setGenericExitPointDelegate("Azure Service Fabric", new ServiceFabricExitPointDelegate());
		}

		internal virtual void addDebugInterceptors()
		{
		}

		internal static void hotDisableHelper()
		{
		}

		internal virtual void applyCustomInstrumentation()
		{
		}

		internal virtual void applyIODelegateRules()
		{
		}

		internal virtual void createBCIRuleApplier(IBCIEngineService bciEngine)
		{
		}

		internal void serviceConfigChanged(IServiceConfigData serviceConfigData)
		{
		}

		/// <summary>
		/// Public overload that forwards only its first four arguments to the internal overload;
		/// the monitor, agent delegate and both containers are not passed on, so the result matches
		/// calling the four-argument version directly.
		/// </summary>
		public static void putEntryAndExitPointDelegates(TransactionMonitoringService tms, ADConcurrentHashMap<string, IEntryPointDelegate> entryPointDelegates, IExitPointDelegate[] exitPointDelegates, ADConcurrentHashMap<string, IExitPointDelegate> genericExitPointDelegates, TransactionMonitor transactionMonitor, IAgentDelegate agentDelegate, TranslationPlaceHolder exitDelegateContainer, TranslationPlaceHolder entryDelegateContainer)
		{
			putEntryAndExitPointDelegates(tms, entryPointDelegates, exitPointDelegates, genericExitPointDelegates);
		}
	}
}
