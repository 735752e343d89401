/*
 * Serves OpenTelemetry propagation reads from an ASP.NET Core HTTP request reached through a
 * reflection wrapper. getCarrier hands out the wrapped request, and get reads a header from any
 * carrier that is an IHttpRequest. Writes through set always throw.
 */
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.opentelemetry.api;

namespace AlviRel.Agent.Interceptors.OpenTelemetry
{
    internal class HttpRequestPropagator : OtelPropagator
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.OpenTelemetry.HttpRequestPropagator");

        private readonly Reflector<object, IHttpRequest> _httpRequestReflector;

        public HttpRequestPropagator(Reflector<object, IHttpRequest> requestReflector)
        {
            _httpRequestReflector = requestReflector;
        }

        public object getCarrier()
        {
            return _httpRequestReflector.Wrapper;
        }

        public string get(object carrier, string key)
        {
            Log.Trace($"Request to retrieve key {key}");
            try
            {
                // Any other carrier type falls through and yields null.
                if (carrier is IHttpRequest request)
                {
                    var headers = request.GetHeaders();
                    // Null headers give a null value through the null-conditional access.
                    var requestHeader = headers?[key];
                    if (requestHeader != null)
                    {
                        // Several values are joined, so "a" and "b" become "a,b".
                        var headerValue = string.Join(",", requestHeader.ToArray());
                        Log.Debug($"Retrieved header {key}: {headerValue}");
                        return headerValue;
                    }
                }
            }
            catch (System.Exception exception)
            {
                // A failed lookup is logged at debug level and returns null, so callers cannot
                // tell it apart from a missing header.
                Log.Debug(exception, $"Unable to fetch header {key} for request");
            }

            return null;
        }

        public void set(object carrier, string key, string value)
        {
            // ASP.NET Core requests are read-only
            throw new System.InvalidOperationException("Cannot set propagation information on incoming ASP.NET Core request");
        }
    }
}
