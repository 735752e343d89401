/*
 * Finds the backend for an intercepted NServiceBus dispatch by wrapping the method's first
 * argument through reflection as a set of transport operations. It goes on only when that set
 * holds exactly one outgoing operation. Detect maps a multicast operation to a fixed destination
 * and a unicast operation to its own destination. Collect pairs that backend with the task the
 * method returned and the message-intent header, and SetCorrelationHeader writes a header into the
 * outgoing message. All three share EnsureIsValid, so zero or several operations give the invalid
 * "not_found" backend, or leave the headers untouched.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.NServiceBus.Reflectors;
using AlviRel.Agent.Interceptors.NServiceBus.Utils;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.NServiceBus.BackendDetectors
{
    internal sealed class NServiceBusV6BackendDetector : IBackendDetector, IAsyncExitCollector,
        IBackendCorrelationSetter
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.NServiceBusV6BackendDetector");

        /// <summary>
        /// Shared wrapper factory that reads parameter 0 of the intercepted method as
        /// ITransportOperations.
        /// </summary>
        private static readonly
            ReflectorActivator<object, ITransportOperations>
            Activator = new ReflectorActivator<object, ITransportOperations>(ReflectorType.Default);

        /// <summary>
        /// The destination string is both the display name and the only identifying property this
        /// backend adds.
        /// </summary>
        private sealed class BackendInfo : IBackendInfo
        {
            private readonly string _destination;

            /// <summary>
            /// Used only to build the Invalid sentinel below.
            /// </summary>
            private BackendInfo()
            {
                _destination = "not_found";
            }

            /// <summary>
            /// The operation is ignored, so every multicast dispatch maps to the same backend.
            /// </summary>
            public BackendInfo(IMulticastTransportOperation _)
            {
                _destination = "nservicebus_multicast";
            }

            public BackendInfo(IUnicastTransportOperation transportOperation)
            {
                _destination = transportOperation.Destination;
            }

            /// <summary>
            /// One shared instance, returned whenever validation fails.
            /// </summary>
            public static readonly BackendInfo Invalid = new BackendInfo();

            public string DisplayName => _destination;

            public void AddIdentifyingProperties(IDictionary<BackendIdentifyingProperty, string> properties)
            {
                properties[BackendIdentifyingProperty.Destination] = _destination;
            }
        }

        /// <summary>
        /// The backend display name fills both detail strings, and the returned task is both the
        /// correlation object and the async result, so both are null when the return value is not
        /// an IAsyncResult.
        /// </summary>
        private class AsyncExitInfo : IAsyncExitInfo, ISnapshotInfo
        {
            private readonly string _intent;

            public AsyncExitInfo(IBackendInfo backendInfo, IAsyncResult task, string intent = null)
            {
                ContinuationDetails = DetailsString = backendInfo.DisplayName;
                CorrelationObject = AsyncResult = task;
                _intent = intent;
            }
            
            public string DetailsString { get; }

            public void AddProperties(IDictionary<SnapshotProperty, string> properties)
            {
                // A failed header lookup leaves the intent null, and then the snapshot gets no
                // intent property.
                if (_intent != null)
                {
                    properties[SnapshotProperty.NServiceBusIntent] = _intent;
                }
            }
            
            public string ContinuationDetails { get; }
            public object CorrelationObject { get; }
            public object AsyncResult { get; }
        }
        
        public string TypeName => EnumUtils.ToEnumString(TransactionExitPointType.CUSTOM);

        public string SubTypeName => "NServiceBus";

        public IBackendInfo Detect(IMethodContext methodContext)
        {
            if (!EnsureIsValid(methodContext, out IOutgoingTransportOperation operation))
            {
                return BackendInfo.Invalid;
            }

            switch (operation)
            {
                case IMulticastTransportOperation multicastTransportOperation:
                    return new BackendInfo(multicastTransportOperation);
                case IUnicastTransportOperation unicastTransportOperation:
                    return new BackendInfo(unicastTransportOperation);
                default:
                    // Reached only for an operation that is neither multicast nor unicast.
                    throw new ArgumentOutOfRangeException("methodContext",
                        $"Cannot Detect a Backend for unexpected transport operation: <{operation.GetType()}>");
            }
        }

        public IAsyncExitInfo Collect(IMethodContext methodContext)
        {
            // The task is read before validation so that even an invalid exit still carries the
            // returned task.
            IAsyncResult task = methodContext.ReturnValue as IAsyncResult;
            if (!EnsureIsValid(methodContext, out IOutgoingTransportOperation operation))
            {
                return new AsyncExitInfo(BackendInfo.Invalid, task);
            }

            var headers = operation.Message.Wrapper.Headers;
            // A missing intent is only logged, along with a dump of the headers, and collection
            // goes on with a null intent.
            if (!headers.TryGetValue("NServiceBus.MessageIntent", out var intent))
            {
                Log.Debug( "Cannot get Intent header from the Outgoing Message: \"NServiceBus.MessageIntent\"");
                NServiceBusUtils.TraceHeaders(headers, Log);
            }
            
            // Detect runs EnsureIsValid again and reflects the parameter a second time.
            return new AsyncExitInfo(Detect(methodContext), task, intent);
        }
        
        public void SetCorrelationHeader(IMethodContext methodContext, string headerName, string headerValue)
        {
            if (!EnsureIsValid(methodContext, out IOutgoingTransportOperation operation))
            {
                return;
            }

            Dictionary<string, string> headers = operation.Message.Wrapper.Headers;
            
            // An existing header only triggers a trace dump of the headers; its value is still
            // overwritten below.
            if (headers.ContainsKey(headerName))
            {
                NServiceBusUtils.TraceHeaders(headers, Log);
            }
            
            // The indexer adds the header or replaces its value.
            headers[headerName] = headerValue;
        }

        private static bool EnsureIsValid(IMethodContext methodContext,
            out IOutgoingTransportOperation operation)
        {
            var transportOperation = Activator.New(methodContext.GetParameterValue(0)).Wrapper;
            var outgoing = transportOperation.OutgoingTransportOperations();
            // Only single-operation batches are accepted; one multicast plus one unicast operation
            // gives a Length of 2, so this logs a warning and returns false.
            if (outgoing.Length == 1)
            {
                operation = outgoing[0];
                return true;
            }

            Log.Warn($"Only one message dispatch at a time is supported. Observed message count: {outgoing.Length}");
            operation = null;
            return false;
        }
    }
}
