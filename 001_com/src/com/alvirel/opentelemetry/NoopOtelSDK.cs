/*
 * Answers every SDK call with a fixed result. The end, error and log methods do nothing, and the
 * lookups of the current span and parent context return null. Baggage is always the shared empty
 * instance, and every created span is the shared NoOpSpan. Only the trace context provider and
 * span attribute factories build new objects, and they just hold what they are given, so callers
 * can still read back a span name, propagator, attribute list and MQ flag.
 */
using System;
using System.Collections.Generic;
using com.alvirel.opentelemetry.api;
using com.alvirel.opentelemetry.context.propagation;

namespace com.alvirel.opentelemetry
{
    /// <summary>
    /// The OpenTelemetry SDK the agent uses when none is loaded: there is never a current span,
    /// the spans it creates record nothing and the baggage it extracts is empty.
    /// </summary>
    public sealed class NoopOtelSDK : OtelSdk
    {
        /// <summary>
        /// The private constructor makes this the one instance.
        /// </summary>
        public static readonly NoopOtelSDK INSTANCE = new NoopOtelSDK();

        /// <summary>
        /// Aliases EmptyOtelBaggage.EMPTY, so emptyBaggage and extractBaggage hand out the same
        /// object.
        /// </summary>
        public static readonly OtelBaggage EMPTY_BAGGAGE = EmptyOtelBaggage.EMPTY;

        private NoopOtelSDK()
        {
        }

        public OtelSpan peekSpan()
        {
            return null;
        }

        public void endServerSpan()
        {
        }

        public void endClientSpan()
        {
        }

        public void endProducerSpan()
        {
        }

        public void endConsumerSpan()
        {
        }

        public OtelContext extractParentContext(OtelPropagator otelPropagator)
        {
            // The propagator is not consulted; callers get null rather than an empty context.
            return null;
        }

        public OtelBaggage emptyBaggage()
        {
            return EMPTY_BAGGAGE;
        }

        public OtelBaggage extractBaggage(OtelContext otelContext, OtelPropagator otelPropagator)
        {
            return EMPTY_BAGGAGE;
        }

        public OtelTraceContextProvider createOtelTraceContextProvider(string spanName, OtelPropagator propagator, IList<OtelSpanAttribute> attributes)
        {
            // Delegates to the four-argument overload with isMQ false.
            return createOtelTraceContextProvider(spanName, propagator, attributes, false);
        }

        public OtelTraceContextProvider createOtelTraceContextProvider(string spanName, OtelPropagator propagator, IList<OtelSpanAttribute> attributes, bool isMQ)
        {
            // A new provider on each call, unlike the shared span and baggage.
            return new TraceContextProvider(spanName, propagator, attributes, isMQ);
        }

        public OtelSpanAttribute createOtelSpanAttribute(string key, string value)
        {
            // Only the key is stored; the value argument is not kept anywhere.
            return new SpanAttribute(key);
        }

        public void recordSpanError(Exception throwable)
        {
        }

        public void setSpanErrorStatus(string errorDesc)
        {
        }

        public OtelSpan createOutgoingSpan(OtelTraceContextProvider contextProvider, OtelSpan parentSpan)
        {
            // The provider and parent span are ignored; every outgoing and incoming span is the
            // same NoOpSpan.
            return NoOpSpan.INSTANCE;
        }

        public OtelSpan createIncomingSpan(OtelTraceContextProvider contextProvider)
        {
            return NoOpSpan.INSTANCE;
        }

        public void pushLogRecord(string loggerName, string level, string message, Exception throwable, string btId, string btName, string requestGuid)
        {
        }

        /// <summary>
        /// Keeps just the key passed to createOtelSpanAttribute.
        /// </summary>
        private sealed class SpanAttribute : OtelSpanAttribute
        {
            private readonly string key;

            internal SpanAttribute(string key)
            {
                this.key = key;
            }

            public string getKey()
            {
                return key;
            }
        }

        private sealed class TraceContextProvider : OtelTraceContextProvider
        {
            private readonly string spanName;
            private readonly OtelPropagator propagator;
            /// <summary>
            /// The caller's list reference is kept as is, so later changes to that list show
            /// through provideAlvirelSpanAttributes.
            /// </summary>
            private readonly IList<OtelSpanAttribute> attributes;
            private readonly bool isMQ;

            internal TraceContextProvider(string spanName, OtelPropagator propagator, IList<OtelSpanAttribute> attributes, bool isMQ)
            {
                this.spanName = spanName;
                this.propagator = propagator;
                this.attributes = attributes;
                this.isMQ = isMQ;
            }

            public string provideSpanName()
            {
                return spanName;
            }

            public OtelPropagator provideAlvirelPropagator()
            {
                return propagator;
            }

            public IList<OtelSpanAttribute> provideAlvirelSpanAttributes()
            {
                return attributes;
            }

            public bool isMQType()
            {
                return isMQ;
            }
        }
    }
}
