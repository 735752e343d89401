/*
 * Starts or continues a transaction when a Service Fabric service receives a remoting request.
 * MethodBegin reads the correlation header from the request's second argument, stores it in a
 * thread-static field and passes the call on to onMethodBegin; the transaction acceptor and the
 * correlation check read that field. The parameter count tells the two remoting versions apart,
 * both here and in initPayLoad. Two parameters mean a v2 request message and a message dispatcher;
 * any other count means v1 headers and a plain dispatcher. MethodEnd defers the end of the
 * transaction to task-end handling.
 */
using AlviRel.Agent.Interceptors.NoDependency.Task;
using AlviRel.Agent.Interceptors.ServiceFabric.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using System.Text;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    internal class ServiceFabricEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ITaskEndInterceptor
    {
        public const string Name = "Azure Service Fabric Entry";
        /// <summary>
        /// Thread-static, so requests on different threads don't see each other's header;
        /// MethodBegin clears it first so a value from an earlier request on the same thread can't
        /// carry over.
        /// </summary>
        [ThreadStatic]
        private static string _correlationHeader;

        public override string getName() { return Name; }

        public override string getDescription() { return "Azure Service Fabric Entry Interceptor"; }

        public object MethodBegin(MethodExecutionEnv env)
        {
            _correlationHeader = null;
            // The second argument is read before the length check, so every intercepted signature
            // must have at least two parameters.
            object remotingRequestMessage = env.ParameterValues[1];
            if(env.ParameterValues.Length == 2)
            {
                var remotingRequest = new ServiceRemotingRequestMessageReflector(remotingRequestMessage);
                if(remotingRequest.TryGetHeaderValue("ralbevelheader", out byte[] header))
                {
                    // The bytes are decoded as UTF-8, the encoding that
                    // ServiceFabricBackendResolver.AddHeader uses when writing headers.
                    _correlationHeader = Encoding.UTF8.GetString(header);
                }
            }
            else
            {
                var messageHeaders = new ServiceRemotingMessageHeadersReflector(remotingRequestMessage);
                if(messageHeaders.TryGetHeaderValue("ralbevelheader", out byte[] header))
                {
                    _correlationHeader = Encoding.UTF8.GetString(header);
                }
            }

            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null state skips task-end registration, so EndTransaction is not reached through
            // this call.
            if(state == null)
            {
                return;
            }
            // Hands this interceptor, the state and the env to the task-end helper;
            // EndTransaction, the ITaskEndInterceptor member, is where onMethodEnd runs.
            TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_REMOTING;
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            var TSOPayload = (SOAPPayload)btContext.getCachedPayloadInstance(typeof(SOAPPayload));
            // Uses the same two-parameter test as MethodBegin to pick the dispatcher reflector;
            // the payload object comes from the context's cache and is re-initialized for each
            // call.
            TSOPayload.init(paramValues.Length == 2 
                ? new ServiceFabricEndpointReflector(new ServiceRemotingMessageDispatcherReflector(invokedObject))
                : new ServiceFabricEndpointReflector(new ServiceRemotingDispatcherReflector(invokedObject)));

            return TSOPayload;
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payloadObj)
        {
        }

        protected internal override com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionAcceptor getTransactionAcceptor()
        {
            // Captures the header read by MethodBegin on the current thread, so the header is only
            // the right one when this runs on that same thread.
            return new ServiceFabricTransactionAcceptor(TransactionMonitoringService.getTransactionMonitor(), _correlationHeader);
        }

        /// <summary>
        /// True only when MethodBegin found the header on this thread.
        /// </summary>
        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues) { return _correlationHeader != null; }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // env.Exception is cast to Exception, and the return value is passed on unchanged.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        /// <summary>
        /// Supplies only the transport URL, taken from the service URI of whichever dispatcher it
        /// was built with; the service name, port and operation are always null.
        /// </summary>
        private class ServiceFabricEndpointReflector : IEndPointReflector
        {
            private readonly ServiceRemotingDispatcherReflector _serviceRemotingDispatcherReflector;
            private readonly ServiceRemotingMessageDispatcherReflector _serviceRemotingMessageDispatcherReflector;
            public ServiceFabricEndpointReflector(ServiceRemotingDispatcherReflector serviceRemotingDispatcherReflector)
            {
                _serviceRemotingDispatcherReflector = serviceRemotingDispatcherReflector;
            }

            public ServiceFabricEndpointReflector(ServiceRemotingMessageDispatcherReflector serviceRemotingMessageDispatcherReflector)
            {
                _serviceRemotingMessageDispatcherReflector = serviceRemotingMessageDispatcherReflector;
            }

            public string getWebServiceName() { return null; }

            public string getWSDLPort() { return null; }

            public string getOperationName() { return null; }

            public string getTransportURL() 
            {
                if(_serviceRemotingDispatcherReflector != null)
                {
                    return _serviceRemotingDispatcherReflector.Service.ServiceUri;
                }
                else
                {
                    // The null-conditional returns null when this was built with a null message
                    // dispatcher reflector.
                    return _serviceRemotingMessageDispatcherReflector?.Service.ServiceUri;
                }
            }
        }

        /// <summary>
        /// The continuing-transaction check builds correlation headers from the header captured at
        /// construction and passes no trace context.
        /// </summary>
        private class ServiceFabricTransactionAcceptor : POJOTransactionAcceptor
        {
            private readonly string _correlationHeader;
            public ServiceFabricTransactionAcceptor(ITransactionMonitor monitor, string correlationHeader) : base(monitor) 
            { 
                _correlationHeader = correlationHeader; 
            }
            protected internal override string getTransactionEntryPointType() { return TransactionEntryPointTypeString.DOTNET_REMOTING; }
            protected internal override BusinessTransactionType? getBusinessTransactionType() { return BusinessTransactionType.DOTNET_REMOTING; }
            protected internal override bool checkForContinuingTransaction(IMatchPointPayload payload, IBTContext btContext)
            {
                return processContinuingTransaction(CorrelationHeaders.create(_correlationHeader), (TraceContext)null);
            }
        }
    }
}
