/*
 * Adapts an HttpRequestMessageResolver to the OtelPropagator interface so that trace context can
 * be written into an outgoing HTTP request as headers. getCarrier hands back the resolver itself,
 * and set expects that same resolver as its carrier and replaces the named header on it. Reading
 * headers is not supported: get always throws InvalidOperationException.
 */
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;
using com.alvirel.opentelemetry.api;

namespace AlviRel.Agent.Interceptors.OpenTelemetry
{
    internal sealed class HttpRequestMessagePropagator : OtelPropagator
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.OpenTelemetry.HttpRequestMessagePropagator");

        private readonly HttpRequestMessageResolver _httpClientResolver;

        public HttpRequestMessagePropagator(HttpRequestMessageResolver resolver)
        {
            _httpClientResolver = resolver;
        }

        public object getCarrier()
        {
            return _httpClientResolver;
        }

        public string get(object carrier, string key)
        {
            throw new System.InvalidOperationException(
                "Cannot get propagation info from outgoing HTTP request");
        }

        public void set(object carrier, string key, string value)
        {
            HttpRequestMessageResolver httpRequestMessageResolver = carrier as HttpRequestMessageResolver;
            // A carrier of any other type, or a null carrier, is ignored without an error and no
            // header is written.
            if (httpRequestMessageResolver != null)
            {
                Log.Trace($"Setting header {key} to {value}");
                httpRequestMessageResolver.ReplaceHeader(key, value);
            }
        }
    }
}
