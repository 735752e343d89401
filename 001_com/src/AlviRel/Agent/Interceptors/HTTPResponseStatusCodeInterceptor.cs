/*
 * Generic base for status-code interceptors. On entry it reads an int status code from the first
 * parameter and reports it to the transaction monitor's error-code helper. The report includes the
 * invoked object and a new T, which extracts the URI. On exit it closes the report through the
 * helper held in a field between the two calls.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;

namespace AlviRel.Agent.Interceptors
{
    // Class for net.HTTPResponseStatusCodeInterceptor<T>
    internal abstract class HTTPResponseStatusCodeInterceptor<T> : IInterceptor where T : URIExtractor, new()
    {
        private HTTPErrorCodeReporter _errorCodeReporter;
        public abstract string getName();

        public object MethodBegin(MethodExecutionEnv env)
        {
            // With no first parameter there is no status code, so nothing is reported.
            if (env.ParameterValues == null || env.ParameterValues.Length == 0 || env.ParameterValues[0] == null)
                return null;

            _errorCodeReporter = TransactionMonitoringService.getTransactionMonitor()
                .getErrorMonitor()
                .getErrorCodeInterceptorHelper();

            // Unboxing succeeds only for a boxed int, and any other boxed type throws.
            var statusCode = (int)(env.ParameterValues[0]);
            _errorCodeReporter.reportHTTPErrorCode(statusCode, env.This, new T(), null);

            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Stays null until some MethodBegin gets past the parameter check.
            if (null != _errorCodeReporter)
                _errorCodeReporter.closeErrorReport();
        }
    }
}
