/*
 * A single shared span that drops every attribute, baggage entry and error it is given, has
 * nothing to end and always reports itself as not propagated.
 */
using System;

namespace com.alvirel.opentelemetry.api
{
    /// <summary>
    /// The span when no OpenTelemetry SDK is loaded: it records nothing and is never propagated.
    /// </summary>
    public sealed class NoOpSpan : OtelSpan
    {
        /// <summary>
        /// Shared by all callers; the type holds no state, so one instance serves everyone.
        /// </summary>
        public static readonly NoOpSpan INSTANCE = new NoOpSpan();

        public void endSpan()
        {
        }

        public void setAttribute(string key, string value)
        {
        }

        public void setAttribute(string key, long value)
        {
        }

        public void setAttribute(string key, double value)
        {
        }

        public void setAttribute(string key, bool value)
        {
        }

        public void addBaggage(OtelBaggageEntry baggageEntry)
        {
        }

        public OtelBaggageEntry getBaggageEntry(string key)
        {
            // Since addBaggage stores nothing, every lookup finds nothing.
            return null;
        }

        public void recordSpanError(Exception throwable)
        {
        }

        public void setSpanErrorStatus(string errorDesc)
        {
        }

        public bool isSpanPropagated()
        {
            return false;
        }

        /// <summary>
        /// Ignored, so isSpanPropagated stays false even after a call with true.
        /// </summary>
        public void setSpanPropagated(bool spanPropagated)
        {
        }
    }
}
