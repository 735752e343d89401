/*
 * Records a logger message rather than an exception as an error on the current transaction's
 * request data store. The sealed hook from the base class forwards with a null message, so the
 * text is fetched from the subclass only when needed; callers that already hold the text can call
 * the eight-argument overload directly. Both a message and an error key are required. The error
 * object is numbered from the store's counter, masked when a scrubber exists, counted, reported to
 * the current service endpoint, and stored unless the message is ignored for the business
 * transaction.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using ErrorMonitorHelper = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMonitorHelper;
	using ServiceEndPointADD = com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndPointADD;
	using LoggerMessageProcessor = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.LoggerMessageProcessor;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
	using ErrorObjectFactory = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorObjectFactory;
	using IRequestDataStore = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IRequestDataStore;
	using TransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor;
	using LifeCycleManager = com.alvirel.ee.agent.appagent.kernel.LifeCycleManager;
	using SensitiveDataScrubber = com.alvirel.ee.agent.util.scrub.SensitiveDataScrubber;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;

	public abstract class ALoggerMessageInterceptor : ALoggerInterceptor
	{

		private readonly SensitiveDataScrubber sensitiveDataScrubber;
		private readonly TransactionMonitor tm;

		public ALoggerMessageInterceptor()
		{
			// The monitor is read once here, so this instance keeps using the monitor that existed
			// at construction.
			tm = TransactionMonitoringService.getTransactionMonitor();
			var injector = LifeCycleManager.getInjector();
			// The scrubber is null when no injector exists; masking is then skipped.
			sensitiveDataScrubber = injector?.getSensitiveDataScrubber();
		}

		protected internal sealed override IErrorObject onLoggerMethodBeginTracked(IBTContext btContext, string loggerName, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			return onLoggerMethodBeginTracked(btContext, null, loggerName, invokedObject, className, methodName, paramValues, transformationId);
		}

		protected internal virtual IErrorObject onLoggerMethodBeginTracked(IBTContext btContext, string message, string loggerName, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{

			// This global switch is checked before any other work, so disabling it stops
			// numbering, counting and endpoint reporting as well.
			if (ErrorMonitorHelper.isCaptureLoggerErrorAndFatalMessagesDisabled)
			{
				return null;
			}
			ICurrentTransactionContext transaction = tm.getCurrentTransaction();
			if (transaction != null)
			{
				IRequestDataStore dataStore = transaction.getRequestDataStore();
				if (dataStore != null)
				{
					// A message supplied by the caller is used as given, and getMessage is not
					// called.
					if (message == null)
					{
						message = getMessage(invokedObject, methodName, paramValues, transformationId);
					}
					if (message != null)
					{
						string key = getErrorKey(invokedObject, className, methodName, paramValues, transformationId);
						if (key != null)
						{
							// The counter is consumed before the ignore check, so an ignored
							// message still uses up one number.
							int errorNumber = dataStore.getNextErrorLogMessageCounter();
							IErrorObject unmaskedErrorObject = new LoggerMessageErrorObject(loggerName, message, key, errorNumber);
							IErrorObject errorObject = sensitiveDataScrubber != null ? sensitiveDataScrubber.maskErrorObjectIfSensitive(unmaskedErrorObject) : unmaskedErrorObject;
							if (logger.IsDebugEnabled)
							{
								// btContext may be null here because this overload can be called
								// directly, so every use of it is guarded.
								logger.Debug("Reporting Log Message [" + errorObject.getEventSummary() + "] for [" + key + "], @" + (btContext != null ? btContext.getCurrentTransaction().ToString() : "NULL"));
							}

							// The count and the endpoint report below happen before the ignore
							// check, so ignored messages still affect both.
							LoggerMessageProcessor.incrementLoggerMessageCounter(errorObject.getUniqueKeyString());
							ServiceEndPointADD serviceEndPointADD = btContext != null ? btContext.peekServiceEndPoint() : null;
							if (serviceEndPointADD != null)
							{
								serviceEndPointADD.reportServiceEndpointError(errorObject);
							}

							// Without a business-transaction context, -1 is passed as the id for
							// the ignore check.
							long btIdToCheck = btContext == null ? -1 : btContext.fetchBusinessTransactionId();

							if (!ErrorObjectFactory.isMessageIgnored(message, btIdToCheck))
							{
								// The store's return value becomes the hook's result; in the base
								// interceptor a non-null result sets the capture flag.
								return dataStore.addErrorLogMessage(errorObject);
							}
						}
					}
				}
			}
			return null;
		}

		protected internal abstract string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId);

		protected internal abstract string getErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId);
	}

}
