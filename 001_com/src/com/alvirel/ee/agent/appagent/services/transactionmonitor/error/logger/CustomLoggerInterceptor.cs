namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using System;
	using CustomLoggerDefinition = com.alvirel.ee.controller.api.dto.CustomLoggerDefinition;
	using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;

	/// <summary>
	/// Reports calls of a user-configured logger method. The transformation id names the custom
	/// logger definition, whose parameter indexes give the exception and the message: an exception
	/// argument is reported as an exception error, otherwise the message as a custom error message.
	/// </summary>
	public class CustomLoggerInterceptor : ALoggerInterceptor
	{
		private readonly CustomLoggerMessageInterceptor messageInterceptor = new CustomLoggerMessageInterceptor();

		public override int getInterceptorId()
		{
			return CustomLoggerInterceptorHelper.getCustomLoggerInterceptorId();
		}

		public override string getName()
		{
			return "Custom Logger Interceptor";
		}

		public override string getDescription()
		{
			return "Custom Logger Interceptor";
		}

		protected internal override string getLoggerName(object invokedObject, object[] paramValues)
		{
			return getDefaultLoggerName(invokedObject);
		}

		protected internal override IErrorObject onLoggerMethodBeginTracked(IBTContext btContext, string loggerName, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			CustomLoggerDefinition definition = TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().getLoggerRuleApplier().getLoggerFromIntId(transformationId);
			if (definition == null || definition.isDisable())
			{
				return null;
			}

			object messageValue = getParameter(paramValues, definition.getMethodParamMessageIndex());
			string message = messageValue == null ? null : messageValue.ToString();
			Exception exception = getParameter(paramValues, definition.getMethodParamExceptionIndex()) as Exception;
			if (exception != null)
			{
				return ALoggerExceptionInterceptor.reportExceptionError(btContext, loggerName, exception, message ?? exception.Message);
			}

			if (message == null)
			{
				return null;
			}
			return messageInterceptor.onLoggerMethodBeginTracked(btContext, message, loggerName, invokedObject, className, methodName, paramValues, transformationId);
		}

		/// <summary>
		/// Indexes count from 0; a negative or out-of-range index gives no value.
		/// </summary>
		private static object getParameter(object[] paramValues, int index)
		{
			if (paramValues == null || index < 0 || index >= paramValues.Length)
			{
				return null;
			}
			return paramValues[index];
		}
	}

}
