/*
 * Turns a logger call that carries an exception into a reported error. The sealed hook receives an
 * already-resolved logger name from the base interceptor, asks the subclass for the exception, and
 * asks for the message only when an exception exists. It then hands both to reportExceptionError.
 * That static method prefixes the logger name, builds one error object, and reports the exception
 * twice: to the error monitor and as a span error on the current transaction.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using System;
	using com.alvirel.ee.util.stringop;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
	using ErrorObjectFactory = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorObjectFactory;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;

	public abstract class ALoggerExceptionInterceptor : ALoggerInterceptor
	{

		private const bool DEBUG = false;

		protected internal sealed override IErrorObject onLoggerMethodBeginTracked(IBTContext btContext, string loggerName, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			Exception t = getThrown(invokedObject, methodName, paramValues, transformationId);
			// Returning null here tells the base interceptor nothing was reported, so the
			// request's capture flag stays unset and later logger calls can still report.
			if (t != null)
			{
				string msg = getMessage(invokedObject, methodName, paramValues, transformationId);
				return reportExceptionError(btContext, loggerName, t, msg);
			}
			return null;
		}

		protected internal abstract Exception getThrown(object invokedObject, string methodName, object[] paramValues, int transformationId);

		protected internal abstract string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId);

		public static IErrorObject reportExceptionError(IBTContext btContext, string loggerName, Exception t, string message)
		{
			string finalMessage = message;
			// An empty logger name leaves the message unprefixed; for example, logger "app.Db"
			// with message "timeout" becomes "app.Db::timeout".
			if (StringOperations.isNotEmpty(loggerName))
			{
				finalMessage = loggerName + CONTEXT_SEPARATOR + message;
			}
			IErrorObject errorObject = ErrorObjectFactory.getErrorObject(t, finalMessage, -1L);
			TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().reportError(errorObject);
			// btContext must be non-null here, since the current transaction is read from it
			// without a check.
			TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().reportSpanError(t, btContext.getCurrentTransaction());
			if (logger.IsDebugEnabled)
			{
				logger.Debug("Reporting Exception [" + t + "], for CTC [" + btContext.getCurrentTransaction() + "]");
			}

			return errorObject;
		}

	}

}
