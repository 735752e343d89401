/*
 * Base for WCF exit-call resolvers: it captures the remote endpoint at construction and writes the
 * correlation value onto outgoing messages. The context-taking AddCorrelationHeader first recovers
 * a context from a header already on the message when none is supplied. It then turns the context
 * into a header string and passes that to the string overload. The string overload decides whether
 * to add a SOAP header and always attempts an HTTP header. GetHttpHeader and AddHttpHeader read
 * and write the HttpRequestMessageProperty in the message's property bag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using AlviRel.Log;
using System.Collections.Concurrent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;


namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    abstract class AWCFResolver : ASharedWCFResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AWCFResolver");
        private readonly EndpointAddress _remoteAddress;

        /// <summary>
        /// GetRemoteAddress is abstract and runs from this base constructor, before any derived
        /// constructor body, so overrides must work from invokedObject alone and not from fields
        /// the derived class sets itself.
        /// </summary>
        protected AWCFResolver(string action, object invokedObject) : base(action)
        {
            _remoteAddress = GetRemoteAddress(invokedObject);
        }

        public EndpointAddress RemoteAddress
        {
            get { return _remoteAddress; }
        }

        protected abstract EndpointAddress GetRemoteAddress(object invokedObject);

        /// <summary>
        /// With a null context, the message is searched for a correlation value already placed on
        /// it, first as a SOAP header and then as an HTTP header, and a continuing context is built
        /// from it. Failures during that search are logged at debug level and leave the context
        /// null.
        /// </summary>
        public void AddCorrelationHeader(Message message, ICurrentTransactionContext context)
        {
            if (context == null)
            {
                try
                {
                    int headerPosition = message.Headers.FindHeader("ralbevelheader", WCFExitInterceptor.CORRELATION_GLOBAL_HEADER_NAMESPACE);
                    string headerValue = null;
                    // FindHeader returns -1 when the header is absent, so GetHeader is only called
                    // with a valid index.
                    if (headerPosition >= 0)
                    {
                        headerValue = message.Headers.GetHeader<string>(headerPosition);
                    }

                    if (String.IsNullOrEmpty(headerValue))
                    {
                        headerValue = GetHttpHeader(message, "ralbevelheader");
                    }

                    if (!String.IsNullOrEmpty(headerValue))
                    {
                        context = TransactionMonitorHelper.generateContinuingTransactionContext(headerValue,
                            true);
                    }

                }
                catch (Exception ex)
                {
                    Log.Debug(ex, "AddCorrelationHeader exception");
                }
            }
            // Without any context the disabling correlation header is used instead, so a header is
            // still written whenever that string is non-empty.
            string outgoingHeader = context != null ? TransactionCorrelator.getCorrelationHeader(context, context.getCurrentExitCall()) : TransactionCorrelator.getDisablingCorrelationHeader();
            AddCorrelationHeader(message, outgoingHeader);
        }

        public void AddCorrelationHeader(Message message, string corrHeader)
        {
            if (String.IsNullOrEmpty(corrHeader))
            {
                return;
            }
            if (message == null)
            {
                return;
            }
            TransactionMonitor tm = TransactionMonitoringService.getTransactionMonitor();

            // With SOAP header correlation enabled, the SOAP header is added unless non-HTTP
            // correlation is disabled and the channel is not HTTP. With it disabled, the header is
            // added only when non-HTTP correlation is not disabled and the channel is not HTTP.
            // For example, enabled with the flag set on an HTTP channel gives true, while disabled
            // on an HTTP channel gives false.
            bool addRalbevel = false;
            if (tm.isEnableSoapHeaderCorrelation())
            {
                if (DisableSoapHeaderCorrelationNonHttp && IsHttpBasedChannel)
                {
                    addRalbevel = true;
                }
                else if (!DisableSoapHeaderCorrelationNonHttp)
                {
                    addRalbevel = true;
                }
            }
            else
            {
                if (!DisableSoapHeaderCorrelationNonHttp && !IsHttpBasedChannel)
                {
                    addRalbevel = true;
                }
            }
            if (addRalbevel)
            {
                // An existing header with the same name and namespace is removed first so the
                // message carries one value; if removal throws, it is logged and the new header is
                // still added.
                try
                {
                    message.Headers.RemoveAll("ralbevelheader", WCFExitInterceptor.CORRELATION_GLOBAL_HEADER_NAMESPACE);
                }
                catch (Exception ex)
                {
                    Log.Debug(ex, "AddCorrelationHeader exception");
                }
                message.Headers.Add(MessageHeader.CreateHeader(
                    "ralbevelheader",
                    WCFExitInterceptor.CORRELATION_GLOBAL_HEADER_NAMESPACE,
                    corrHeader));
            }
            // The HTTP header is attempted regardless of the SOAP decision above.
            AddHttpHeader(message, "ralbevelheader", corrHeader);
        }

        protected override Uri GetRemoteAddressUri()
        {
            return RemoteAddress.Uri;
        }
        /// <summary>
        /// Looks up the SOAP action address header on the endpoint address with an empty namespace;
        /// AddressHeaderCollection.FindHeader returns null when there is none.
        /// </summary>
        protected override object GetSoapActionHeader()
        {
            return RemoteAddress.Headers.FindHeader(WcfSoapAction,"");
        }

        /// <summary>
        /// Returns an empty string when the message has no HTTP request property, and the indexer's
        /// null when the header is absent; the caller checks both with IsNullOrEmpty.
        /// </summary>
        static string GetHttpHeader(Message request, string header)
        {
            string rtnValue = string.Empty;
            object property;
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
                HttpRequestMessageProperty httpRequest = property as HttpRequestMessageProperty;
                if (httpRequest != null)
                {
                    rtnValue = httpRequest.Headers[header];
                }
            }
            return rtnValue;
        }

        /// <summary>
        /// When an HTTP request property exists, the old header is removed before the sanitizer
        /// check, so a rejected value leaves no header. When none exists, a new property is created
        /// only for an accepted value. A property under that name that is not an
        /// HttpRequestMessageProperty is left untouched.
        /// </summary>
        public static void AddHttpHeader(Message request, string header, string value)
        {
            HttpRequestMessageProperty httpRequest;
            object property;
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
                httpRequest = property as HttpRequestMessageProperty;
                if (httpRequest == null)
                {
                    return;
                }
                httpRequest.Headers.Remove(header);
                if (AlviRel.Common.Utilities.HttpHeaderSanitizer.IsHeaderValueSafeToAdd(header, value))
                    httpRequest.Headers[header] = value;
            }
            else
            {
                if (AlviRel.Common.Utilities.HttpHeaderSanitizer.IsHeaderValueSafeToAdd(header, value))
                {
                    httpRequest = new HttpRequestMessageProperty();
                    httpRequest.Headers.Add(header, value);
                    request.Properties.Add(HttpRequestMessageProperty.Name, httpRequest);
                }
            }
        }
    }
}
