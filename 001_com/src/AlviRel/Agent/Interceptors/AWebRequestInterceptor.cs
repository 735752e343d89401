using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.opentelemetry.api;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Base for entry interceptors of web requests (ASP.NET, ASP.NET Core). Subclasses give the
    /// request and response behind a servlet payload and write response headers; with these the
    /// transaction's incoming span reads its trace context from the request headers and writes
    /// propagation headers on the response.
    /// </summary>
    internal abstract class AWebRequestInterceptor : AEUMInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AWebRequestInterceptor");

        /// <summary>
        /// The request object the servlet payload's request reflector reads.
        /// </summary>
        protected abstract object GetHttpRequest(ServletRequest servletRequest);

        protected abstract object GetHttpResponse(ServletRequest servletRequest);

        /// <summary>
        /// Adds a header to the response of the intercepted request.
        /// </summary>
        protected abstract void AddHeader(object invokedObject, object[] paramValues, string headerName, string headerValue);

        public override bool isOpenTelemetrySupportedForFramework()
        {
            return true;
        }

        /// <summary>
        /// Null when the request context holds no servlet payload yet, in which case the span
        /// starts without an incoming trace context.
        /// </summary>
        protected internal override OtelPropagator provideOtelPropagator(object invokedObject, object[] paramValues, IBTContext btContext)
        {
            var servletRequest = btContext?.getCurrentRequestContext()?.getServletRequest();
            if (servletRequest == null)
            {
                Log.Debug("No servlet request to read the trace context from");
                return null;
            }

            return new WebRequestPropagator(this, servletRequest, invokedObject, paramValues);
        }

        /// <summary>
        /// Reads propagation headers from the request and writes them on the response.
        /// </summary>
        private sealed class WebRequestPropagator : OtelPropagator
        {
            private readonly AWebRequestInterceptor _interceptor;
            private readonly ServletRequest _servletRequest;
            private readonly object _invokedObject;
            private readonly object[] _paramValues;

            public WebRequestPropagator(AWebRequestInterceptor interceptor, ServletRequest servletRequest, object invokedObject, object[] paramValues)
            {
                _interceptor = interceptor;
                _servletRequest = servletRequest;
                _invokedObject = invokedObject;
                _paramValues = paramValues;
            }

            public object getCarrier()
            {
                return _interceptor.GetHttpRequest(_servletRequest);
            }

            public string get(object carrier, string key)
            {
                try
                {
                    var reflector = _servletRequest.getRequestReflector();
                    return carrier == null || reflector == null ? null : reflector.getHeader(carrier, key);
                }
                catch (Exception e)
                {
                    Log.Debug(e, $"Unable to read header {key} from the request");
                    return null;
                }
            }

            public void set(object carrier, string key, string value)
            {
                try
                {
                    // The payload's response reflector writes on the response when both are
                    // known; otherwise the interceptor writes on the intercepted call's response.
                    var response = _interceptor.GetHttpResponse(_servletRequest);
                    var reflector = _servletRequest.getResponseReflector();
                    if (response != null && reflector != null)
                    {
                        reflector.addHeader(response, key, value);
                    }
                    else
                    {
                        _interceptor.AddHeader(_invokedObject, _paramValues, key, value);
                    }
                }
                catch (Exception e)
                {
                    Log.Debug(e, $"Unable to write header {key} on the response");
                }
            }
        }
    }
}
