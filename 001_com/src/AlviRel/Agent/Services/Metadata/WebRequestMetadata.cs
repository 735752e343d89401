/*
 * Snapshots the current web request at construction. The transaction monitor's request context
 * yields the servlet-style request, and its addresses, ports and URL are copied into read-only
 * properties. The request object itself is kept so headers and parameters are read on demand.
 * Every member tolerates the case where there is no request.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;

namespace AlviRel.Agent.Services.Metadata
{
    /// <summary>
    /// The web request the current thread is serving when this object is made, as the transaction
    /// monitor holds it; addresses are null, ports 0 and lists empty when there is none.
    /// </summary>
    public class WebRequestMetadata : IWebRequestMetadata
    {
        private readonly ServletRequest _request;

        public WebRequestMetadata(ITransactionMonitor transactionMonitor)
        {
            if (transactionMonitor == null)
                throw new ArgumentNullException(nameof(transactionMonitor));

            // Either a missing request context or a context without a request leaves _request
            // null.
            _request = transactionMonitor.getCurrentRequestContext()?.getServletRequest();
            if (_request == null)
            {
                return;
            }

            ClientIpAddress = _request.getRemoteAddr();
            ClientPort = _request.getRemotePort();
            ServerIpAddress = _request.getLocalAddr();
            ServerPort = _request.getLocalPort();
            RequestUrl = _request.getUrl();
        }

        public string ClientIpAddress { get; }

        public int ClientPort { get; }

        public string ServerIpAddress { get; }

        public int ServerPort { get; }

        public string RequestUrl { get; }

        public IEnumerable<string> ExtractHttpHeaders(string headerName)
        {
            // getHeader returns a single value, so the result holds at most one entry.
            var value = _request?.getHeader(headerName);
            return value == null ? new string[0] : new[] { value };
        }

        public IEnumerable<string> ExtractHttpParameters(string parameterName)
        {
            // Both a missing request and a parameter without values give an empty array, never
            // null.
            return _request?.getParameterValues(parameterName) ?? new string[0];
        }
    }
}
