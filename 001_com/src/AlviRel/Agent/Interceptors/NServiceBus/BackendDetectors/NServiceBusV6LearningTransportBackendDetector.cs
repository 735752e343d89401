/*
 * Describes NServiceBus learning-transport dispatches as custom exit calls. Detect builds the
 * backend identity from the dispatcher's base path and the destination argument. Collect pairs
 * that identity with the returned task and the outgoing message's intent header, and
 * SetCorrelationHeader writes a correlation header into that same outgoing message. Arguments are
 * read through wrappers created per call by two shared activators, so no state is kept between
 * calls. Collect calls Detect itself, so both give the same display name for one dispatch.
 */
using System.Collections.Generic;
using System.Transactions;
using AlviRel.Agent.Interceptors.NServiceBus.Reflectors;
using AlviRel.Agent.Interceptors.NServiceBus.Utils;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.NServiceBus.BackendDetectors
{
    internal sealed class NServiceBusV6LearningTransportBackendDetector : IBackendDetector, IAsyncExitCollector,
        IBackendCorrelationSetter
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.NServiceBusV6LearningTransportBackendDetector");
        
        /// <summary>
        /// Creates per-call wrappers that expose the intercepted dispatcher object through the
        /// ILearningTransportDispatcher view, from which BasePath is read.
        /// </summary>
        private static readonly ReflectorActivator<object,ILearningTransportDispatcher>
            TransportDispatcherActivator = new ReflectorActivator<object, ILearningTransportDispatcher>(ReflectorType.Default);
        
        /// <summary>
        /// Creates per-call wrappers over the transport-operations argument, used to reach the
        /// outgoing message and its headers.
        /// </summary>
        private static readonly ReflectorActivator<object,IOutgoingTransportOperation>
            TransportOperationsActivator = new ReflectorActivator<object, IOutgoingTransportOperation>(ReflectorType.Default);

        /// <summary>
        /// Reported as a custom exit type; SubTypeName narrows it to NServiceBus.
        /// </summary>
        public string TypeName { get; } = EnumUtils.ToEnumString(TransactionExitPointType.CUSTOM);
        public string SubTypeName { get; } = "NServiceBus";
        
        //Called when dispatching a message, BEFORE the synchronous part of the LearningTransportDispatcher
        public IBackendInfo Detect(IMethodContext methodContext)
        {
            // The intercepted instance is the dispatcher, and its BasePath becomes part of the
            // backend identity.
            var dispatcher = TransportDispatcherActivator.New(methodContext.This).Wrapper;
            // Parameter 0 is taken as the destination; a value that is not a string becomes null
            // here and leads to the invalid result.
            var destination = methodContext.GetParameterValue(0) as string;
            
            // Both values are required: a null base path or a null destination yields
            // BackendInfo.Invalid, whose fields read "not_found".
            if (dispatcher.BasePath != null && destination != null)
            {
                return new BackendInfo(dispatcher, destination);
            }

            Log.Debug($"Cannot Detect a Backend. Dispatcher BasePath [{dispatcher.BasePath}] or Destination [{destination}] are null");
            
            return BackendInfo.Invalid;
        }
        
        //Called when dispatching a message, AFTER the synchronous part of the LearningTransportDispatcher,
        //but before the asynchronous part is completed (i.e. the async file is written in the directory)
        public IAsyncExitInfo Collect(IMethodContext methodContext)
        {
            // Null when the intercepted method returned nothing implementing IAsyncResult; the
            // exit info then carries a null task.
            var task = methodContext.ReturnValue as System.IAsyncResult;
            
            // Parameter 1 holds the outgoing transport operations; SetCorrelationHeader reads the
            // same index.
            var transportOperations = methodContext.GetParameterValue(1);
            
            var message = TransportOperationsActivator.New(transportOperations).Wrapper.Message;
            var headers = message.Wrapper.Headers;           
            
            // The intent, when present, later becomes a snapshot property. Without it the exit is
            // still reported, just without that property, and all headers are traced for
            // diagnosis.
            if (headers.TryGetValue("NServiceBus.MessageIntent", out var intent))
            {
                return new AsyncExitInfo(Detect(methodContext), task, intent);
            }
            
            Log.Debug("Cannot get Intent header from the Outgoing Message: \"NServiceBus.MessageIntent\"");
            NServiceBusUtils.TraceHeaders(headers, Log);
                
            return new AsyncExitInfo(Detect(methodContext), task);
        }
        
        //Called when dispatching a message, BEFORE the synchronous part of the LearningTransportDispatcher
        public void SetCorrelationHeader(IMethodContext methodContext, string headerName, string headerValue)
        {
            // Writes into the headers of the same outgoing message that Collect reads, so the
            // correlation value travels with the dispatched message.
            var transportOperations = methodContext.GetParameterValue(1);
            var message = TransportOperationsActivator.New(transportOperations).Wrapper.Message;
            var headers = message.Wrapper.Headers;
            
            //We don't expect the header to be there, but in case we might not be the first agent to instrument this call.
            //Log if the header is already there
            if (headers.ContainsKey(headerName))
            {
                NServiceBusUtils.TraceHeaders(headers, Log);
            }
            
            // The indexer overwrites any existing value, so the last writer of this header wins.
            headers[headerName] = headerValue;
        }
        
        /// <summary>
        /// Identity of one learning-transport backend: three identifying properties tell backends
        /// apart, while DisplayName exposes only the destination.
        /// </summary>
        private sealed class BackendInfo : IBackendInfo
        {
            private readonly string _basePath;
            private readonly string _destination;
            /// <summary>
            /// Becomes "nservicebus.learningtransport" after lowering, the same for every backend.
            /// </summary>
            private readonly string _transport = "NServiceBus.LearningTransport".ToLower();

            /// <summary>
            /// Used only to build the shared Invalid instance.
            /// </summary>
            private BackendInfo()
            {
                _basePath = "not_found";
                _destination = "not_found";
            }
            
            public BackendInfo(ILearningTransportDispatcher dispatcher, string destination)
            {
                _basePath = dispatcher.BasePath;
                _destination = destination;
            }

            public string DisplayName => _destination;

            /// <summary>
            /// Overwrites three keys in the caller's dictionary; two dispatches with equal base
            /// path and destination produce identical entries.
            /// </summary>
            public void AddIdentifyingProperties(IDictionary<BackendIdentifyingProperty, string> properties)
            {
                properties[BackendIdentifyingProperty.NServiceBusTransport] = _transport;
                properties[BackendIdentifyingProperty.NServiceBusLearningTransportBasePath] = _basePath;
                properties[BackendIdentifyingProperty.Destination] = _destination;
            }
            
            public static readonly BackendInfo Invalid = new BackendInfo();
        }

        /// <summary>
        /// Async exit record for one dispatch that also supplies its snapshot properties.
        /// </summary>
        private class AsyncExitInfo : IAsyncExitInfo, ISnapshotInfo
        {
            public AsyncExitInfo(IBackendInfo backendInfo, System.IAsyncResult task, string intent = null)
            {
                // Details and continuation text are both the destination, or "not_found" when
                // detection failed.
                DetailsString = ContinuationDetails = backendInfo.DisplayName;
                // The returned task serves as both correlation object and async result, tying the
                // exit to that task's completion.
                CorrelationObject = AsyncResult = task;
                _intent = intent;
            }

            public string DetailsString { get; }
            
            public void AddProperties(IDictionary<SnapshotProperty, string> properties)
            {
                if (_intent != null)
                {
                    properties[SnapshotProperty.NServiceBusIntent] = _intent;
                }
            }
            
            public string ContinuationDetails { get; }
            public object CorrelationObject { get; }
            public object AsyncResult { get; }
            
            private readonly string _intent;
        }
    }
}
