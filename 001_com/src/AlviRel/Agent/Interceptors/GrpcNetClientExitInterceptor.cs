/*
 * Monitors a client-side asynchronous gRPC exit call by reading the call object through reflection
 * wrappers. The wrapper for the invoked call object is cached on the instance and rebuilt only
 * when a different object arrives. The same wrapper supplies the invoke info, the response task
 * used both as correlation object and for completion checks, and nothing else. Correlation headers
 * go onto the request message, which is the first argument of the intercepted method.
 */
using System.Diagnostics;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Agent.Interceptors.Grpc;
using AlviRel.Agent.Interceptors.Http;
using AlviRel.Common;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;

namespace AlviRel.Agent.Interceptors
{
    // ReSharper disable once InconsistentNaming
    internal sealed class GrpcNetClientExitInterceptor : GrpcAsyncExitInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.grpc.GrpcClientExitInterceptor");
        /// <summary>
        /// Builds typed IGrpcCall wrappers around arbitrary call objects. One activator is shared
        /// by all instances.
        /// </summary>
        private static readonly TypedReflectorActivator<object, IGrpcCall> _grpcCallActivators = new TypedReflectorActivator<object, IGrpcCall>();
        /// <summary>
        /// Wraps the request message argument with a strong reflector so its Headers can be
        /// reached.
        /// </summary>
        private static readonly ReflectorActivator<object, Grpc.IHttpRequestMessage> _requestMessageActivator = new ReflectorActivator<object, Grpc.IHttpRequestMessage>(ReflectorType.Strong);
        /// <summary>
        /// Caches the last wrapper built. It is reused only while the same object instance is being
        /// intercepted.
        /// </summary>
        private Reflector<object, IGrpcCall> _grpcCallReflector;

        public const string Name = "gRPC Async Exit";

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "gRPC Async Exit Interceptor";
        }

        protected override IWebServiceInvokeInfo createWebserviceInvokeInfo(object invokedObject)
        {
            return new GrpcServiceInvokeInfo(GetGrpcCall(invokedObject));
        }

        private IGrpcCall GetGrpcCall(object invokedObject)
        {
            // The comparison is by reference, so an equal but distinct call object still gets a
            // new wrapper.
            if (_grpcCallReflector == null || _grpcCallReflector.Object != invokedObject)
            {
                _grpcCallReflector = _grpcCallActivators.New(invokedObject);
            }

            return _grpcCallReflector.Wrapper;
        }

        private IAsyncResult GetResponseAsync(object invokedObject)
        {
            IAsyncResult responseAsync = GetGrpcCall(invokedObject).GetResponseAsync();

            if (responseAsync == null)
            {
                // A null task is only logged here. Callers decide how to treat it.
                Log.Debug("IGrpcCall.GetResponseAsync() returned null.");
            }

            return responseAsync;
        }

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            // The message includes a full stack trace, so it is only built into useful output at
            // debug level.
            Log.Debug($"Setting header {headerName} to {headerValue} {new System.Diagnostics.StackTrace()}");

            // The request message is assumed to be paramValues[0]. An empty array would throw
            // here.
            var messageReflector = _requestMessageActivator.New(paramValues[0]);

            var headers = messageReflector.Wrapper.Headers;

            // When the message has no header collection, the header is dropped with a warning and
            // the call goes on uncorrelated.
            if (headers == null)
            {
                Log.Warn("Headers are null");
                return;
            }

            // Add appends the header; it does not replace an existing value with the same name.
            headers.Wrapper.Add(headerName, headerValue);
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            IAsyncResult task = GetResponseAsync(invokedObject);

            // A missing response task is treated as already complete, so no asynchronous end is
            // awaited for it.
            if (task == null)
            {
                Log.Warn("ResponseAsync property is null");
                return true;
            }

            return task.IsCompleted;
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            // The response task is the correlation object, which is the same task checked for
            // completion above.
            return GetResponseAsync(invokedObject);
        }
    }
}
