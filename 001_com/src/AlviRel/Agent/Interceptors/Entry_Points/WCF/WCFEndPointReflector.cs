using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.controller.api.dto;

namespace AlviRel.Agent.Interceptors.Entry_Points.WCF
{
    /// <summary>
    /// Describes the WCF operation dispatched on the current thread, read from
    /// OperationContext.Current; the operation name is the one the entry interceptor matched.
    /// Every value is null when there is no operation context or it cannot be read.
    /// </summary>
    internal class WCFEndPointReflector : IEndPointReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFEndPointReflector");

        private readonly string _methodName;

        public WCFEndPointReflector(string methodName)
        {
            _methodName = methodName;
        }

        public string getWebServiceName()
        {
            return Read("service name", c => c.Host?.Description?.ServiceType?.Name ?? c.EndpointDispatcher?.ContractName);
        }

        /// <summary>
        /// The contract stands for the WSDL port type.
        /// </summary>
        public string getWSDLPort()
        {
            return Read("contract name", c => c.EndpointDispatcher?.ContractName);
        }

        public string getOperationName()
        {
            return _methodName;
        }

        public string getTransportURL()
        {
            return Read("endpoint address", c => c.EndpointDispatcher?.EndpointAddress?.Uri?.ToString());
        }

        /// <summary>
        /// The address the request was sent to; the transport URL stands in when it is empty.
        /// </summary>
        public string getRequestURL()
        {
            return Read("request address", c => c.IncomingMessageHeaders?.To?.ToString());
        }

        /// <summary>
        /// The query-string parameters of an HTTP request, one pair per value; empty for other
        /// transports.
        /// </summary>
        public NameValuePair[] getParameters()
        {
            return Read("request parameters", c =>
            {
                if (c.IncomingMessageProperties == null
                    || !c.IncomingMessageProperties.TryGetValue(HttpRequestMessageProperty.Name, out var property)
                    || !(property is HttpRequestMessageProperty httpRequest)
                    || string.IsNullOrEmpty(httpRequest.QueryString))
                {
                    return null;
                }

                var query = HttpUtility.ParseQueryString(httpRequest.QueryString);
                var parameters = new List<NameValuePair>();
                foreach (string name in query.AllKeys)
                {
                    foreach (var value in query.GetValues(name) ?? new string[0])
                    {
                        parameters.Add(new NameValuePair(name ?? string.Empty, value));
                    }
                }
                return parameters.ToArray();
            }) ?? new NameValuePair[0];
        }

        /// <summary>
        /// The headers of an HTTP request, one pair per value; empty for other transports.
        /// </summary>
        public NameValuePair[] getHeaders()
        {
            return Read("request headers", c =>
            {
                var headers = HttpRequest(c)?.Headers;
                if (headers == null)
                {
                    return null;
                }

                var pairs = new List<NameValuePair>();
                foreach (string name in headers.AllKeys)
                {
                    foreach (var value in headers.GetValues(name) ?? new string[0])
                    {
                        pairs.Add(new NameValuePair(name, value));
                    }
                }
                return pairs.ToArray();
            }) ?? new NameValuePair[0];
        }

        /// <summary>
        /// The cookies of an HTTP request's Cookie header; empty for other transports.
        /// </summary>
        public NameValuePair[] getCookies()
        {
            return Read("request cookies", c =>
            {
                var cookieHeader = HttpRequest(c)?.Headers[HttpRequestHeader.Cookie];
                if (string.IsNullOrEmpty(cookieHeader))
                {
                    return null;
                }

                var cookies = new List<NameValuePair>();
                foreach (var cookie in cookieHeader.Split(';'))
                {
                    int equals = cookie.IndexOf('=');
                    if (equals > 0)
                    {
                        cookies.Add(new NameValuePair(cookie.Substring(0, equals).Trim(), cookie.Substring(equals + 1).Trim()));
                    }
                }
                return cookies.ToArray();
            }) ?? new NameValuePair[0];
        }

        private static HttpRequestMessageProperty HttpRequest(OperationContext context)
        {
            return context.IncomingMessageProperties != null
                && context.IncomingMessageProperties.TryGetValue(HttpRequestMessageProperty.Name, out var property)
                ? property as HttpRequestMessageProperty
                : null;
        }

        private static T Read<T>(string what, Func<OperationContext, T> read) where T : class
        {
            try
            {
                var context = OperationContext.Current;
                return context == null ? null : read(context);
            }
            catch (Exception e)
            {
                Log.Debug(e, $"Failed to get the WCF {what}");
                return null;
            }
        }
    }
}
