/*
 * Builds a transaction name from a SOAP payload's service and operation names. With a service
 * name, the result is that name, a dot and then the operation name when there is one. Without a
 * service name, the result is the current servlet request's URI, but only when the transaction
 * monitor has that fallback enabled. Otherwise, or when no request context, request or URI is
 * available, the result is null.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.util.stringop;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming
{
    public class ServiceNameAndOperationNameNamingScheme : AWebServiceNamingScheme
    {
        private readonly ITransactionMonitor txMonitor;

        /// <summary>
        /// Takes the transaction monitor from TransactionMonitoringService at construction, so the
        /// monitor in place at that moment serves every later call.
        /// </summary>
        public ServiceNameAndOperationNameNamingScheme() : this(TransactionMonitoringService.getTransactionMonitor())
        {}

        public ServiceNameAndOperationNameNamingScheme(ITransactionMonitor txMonitor)
        {
            this.txMonitor = txMonitor;
        }

        public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            SOAPPayload soapRequest = (SOAPPayload)matchPointPayload;
            StringBuilder stringBuilder = new StringBuilder();
            string serviceName = soapRequest.getWebServiceName();
            // Null and empty service names both take this branch, as judged by
            // StringOperations.isEmpty.
            if (StringOperations.isEmpty(serviceName))
            {
                // Check to see if fallback to web service URI is enabled
                if (!fallBackToWebServiceUri())
                {
                    return null;
                }
                // Service name is empty, append the service URI instead
                ICurrentRequestContext currentRequestContext = txMonitor.getCurrentRequestContext();
                if (currentRequestContext != null)
                {
                    ServletRequest servletRequest = currentRequestContext.getServletRequest();
                    if (servletRequest != null)
                    {
                        string serviceUri = servletRequest.getUri();
                        if (serviceUri != null)
                        {
                            return stringBuilder.Append(serviceUri).ToString();
                        }
                    }
                }
                return null;
            }
            // Service name is non-empty, append service name
            stringBuilder.Append(serviceName).Append(".");
            // Lastly, append sub operation name if available
            string operationName = soapRequest.getOperationName();
            // Example: Orders with operation Get gives Orders.Get, while Orders with no operation
            // gives Orders. with a trailing dot.
            if (!StringOperations.isEmpty(operationName))
            {
                stringBuilder.Append(operationName);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Virtual, so a subclass can replace the monitor's setting.
        /// </summary>
        public virtual bool fallBackToWebServiceUri()
        {
            return txMonitor.isFallBackToWebServiceUri();
        }
    }
}
