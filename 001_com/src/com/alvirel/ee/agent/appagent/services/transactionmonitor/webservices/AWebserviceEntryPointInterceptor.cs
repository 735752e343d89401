/*
 * Forms the base for web service entry-point interceptors: it reports the WEB_SERVICE entry type
 * and builds a SOAP payload for each intercepted call. When SOAP header correlation is enabled, it
 * first runs a trace-context hook, only if propagation is configured, and then a correlation hook.
 * Both hooks are empty here for subclasses to override. Subclasses must supply the SOAP payload
 * reflector. The monitor and trace configuration come either from constructor args or from static
 * service lookups.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
	using CallType = com.alvirel.ee.controller.api.constants.CallType;
	using TransactionEntryPointTypeString = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString;
	using ATransactionEntryPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ATransactionEntryPointInterceptor;
	using ATEPConstructorArgs = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ATEPConstructorArgs;
	using IMatchPointPayload = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload;
	using TraceContextConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing.TraceContextConfiguration;
	using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
	using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
	using LifeCycleManager = com.alvirel.ee.agent.appagent.kernel.LifeCycleManager;
	using ServiceComponent = com.alvirel.ee.agent.appagent.kernel.ServiceComponent;

	public abstract class AWebserviceEntryPointInterceptor : ATransactionEntryPointInterceptor
	{

		/// <summary>
		/// Prefix for snapshot class mappings; class "OrderService" is shown as "Web Service -
		/// OrderService".
		/// </summary>
		private const string WEB_SERVICE_DESC = "Web Service - ";

		protected readonly ITransactionMonitor txMonitor;
		/// <summary>
		/// May be null when the parameterless constructor finds no injector; initPayLoad then skips
		/// trace-context reading.
		/// </summary>
		private readonly TraceContextConfiguration traceContextConfiguration;

		protected internal abstract ISOAPPayloadGenerator getSOAPPayloadReflector();

		public AWebserviceEntryPointInterceptor(ATEPConstructorArgs args)
		{
			txMonitor = args.getTransactionMonitor();
			traceContextConfiguration = args.getTraceContextConfiguration();
		}

		/// <summary>
		/// Looks up collaborators statically instead of receiving them.
		/// </summary>
		public AWebserviceEntryPointInterceptor()
		{
			txMonitor = TransactionMonitoringService.getTransactionMonitor();
			ServiceComponent injector = LifeCycleManager.getInjector();
			if (injector == null)
			{
				traceContextConfiguration = null;
			}
			else
			{
				traceContextConfiguration = injector.getTraceContextConfiguration();
			}
		}

		public override string getEntryPointType()
		{
			return TransactionEntryPointTypeString.WEB_SERVICE;
		}

		/// <summary>
		/// Trace context is read before the correlation header, and neither is read when
		/// correlation is disabled. The payload object is fetched from the business transaction
		/// context's cache by type and re-initialized with a reflector built for this invocation.
		/// </summary>
		protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			if (isCorrelationEnabled())
			{
				if (traceContextConfiguration != null && traceContextConfiguration.isPropagationEnabled())
				{
					readTraceContextHeader(btContext, invokedObject, className, methodName, paramValues);
				}
				readCorrelationHeader(btContext, invokedObject, className, methodName, paramValues);
			}
			return ((SOAPPayload) btContext.getCachedPayloadInstance(typeof(SOAPPayload))).init(getSOAPPayloadReflector().getReflector(invokedObject, className, methodName, paramValues));
		}

		/// <summary>
		/// Virtual so subclasses can change when headers are read; by default it follows the
		/// monitor's SOAP header correlation setting.
		/// </summary>
		protected internal virtual bool isCorrelationEnabled()
		{
			return txMonitor.isEnableSoapHeaderCorrelation();
		}

		protected internal virtual void readCorrelationHeader(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues)
		{
		}

		protected internal virtual void readTraceContextHeader(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues)
		{
		}

		//This can be overridden by derived classes to provide more detailed description
		protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
		{
			// Each call registers the mapping with the snapshot service, keyed by class name and
			// the WEB_SERVICE call type.
			txMonitor.getSnapshotService().addClassMapping(className, CallType.WEB_SERVICE, WEB_SERVICE_DESC + className);
		}

	}
}
