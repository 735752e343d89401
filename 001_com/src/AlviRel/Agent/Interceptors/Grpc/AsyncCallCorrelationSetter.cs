/*
 * Injects a correlation header into an outgoing gRPC async call and can later undo it.
 * SetCorrelationHeader wraps the intercepted call and remembers its current headers. It then
 * builds a new metadata object of the same runtime type, adds the correlation entry, copies every
 * original entry after it, and swaps the new object into the call. Dispose puts the remembered
 * headers back. Each instance keeps revert state for only its most recent call, because every
 * SetCorrelationHeader overwrites it.
 */
using System;
using System.Threading;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Grpc
{
    public sealed class AsyncCallCorrelationSetter : IBackendCorrelationSetter, IDisposable
    {
        /// <summary>
        /// Built once from the runtime type of the first headers object seen, then reused for every
        /// later call, whatever type those calls carry.
        /// </summary>
        private static ZeroParameterConstructor<object> _metadataConstructorDelegate;
        private static readonly ReflectorActivator<object, IMetadata> _metadataActivator = new ReflectorActivator<object, IMetadata>();
        private static readonly TypedReflectorActivator<object, IAsyncCall> _asyncCallActivators = new TypedReflectorActivator<object, IAsyncCall>();
        private AsyncCallRevertToOriginal _asyncCallRevertToOriginal;

        public void SetCorrelationHeader(IMethodContext methodContext, string headerName, string headerValue)
        {
            var asyncCall = _asyncCallActivators.New(methodContext.This);
            object metadataOriginal = asyncCall.Wrapper.Headers.Object;
            _asyncCallRevertToOriginal = new AsyncCallRevertToOriginal(asyncCall, metadataOriginal);

            // EnsureInitialized creates the constructor delegate only on first use. Invoke then
            // produces a new empty metadata instance on every call.
            object metadataConstructor = LazyInitializer.EnsureInitialized(ref _metadataConstructorDelegate,
                () => new ZeroParameterConstructor<object>((RuntimeType)metadataOriginal.GetType())).Invoke();

            var metadataReflector = _metadataActivator.New(metadataConstructor);
            // The correlation header is added before the copied entries, so it comes first in the
            // new collection.
            metadataReflector.Wrapper.Add(headerName, headerValue);

            foreach (object metadataEntry in (metadataOriginal as System.Collections.IEnumerable))
            {
                metadataReflector.Wrapper.AddEntry(metadataEntry);
            }
            // The original headers object is left unchanged, which lets Dispose restore it as is.
            asyncCall.Wrapper.RawHeaders = metadataReflector.Object;
        }

        public void Dispose()
        {
            // Null-conditional, so calling Dispose before any SetCorrelationHeader does nothing.
            _asyncCallRevertToOriginal?.Revert();
        }

        private sealed class AsyncCallRevertToOriginal
        {
            private readonly Reflector<object, IAsyncCall> _asyncCall;
            private readonly object _headers;

            public AsyncCallRevertToOriginal(Reflector<object, IAsyncCall> asyncCall, object headers)
            {
                _asyncCall = asyncCall;
                _headers = headers;
            }

            public void Revert()
            {
                _asyncCall.Wrapper.RawHeaders = _headers;
            }
        }
    }
}
