using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// This interceptor is to handle correlation header for WCF exit calls triggered within the context of an 
    /// Async(also called Apm) transaction.
    /// It should only be used with AsyncWCFReceiveInterceptor and AsynWCFSendInterceptor.
    /// </summary>
    internal class WCFAsyncExitCorrelatorInterceptor : AAsyncHelperInterceptor, ICachedInterceptor
    {
        public const string Name = "WCF Async Exit Correlator";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFAsyncExitCorrelatorInterceptor");
        private static readonly String[] MessageGetterChain = new[] { "Rpc", "Request" };
        private WCFAsyncResolver _resolver;
        private static DynamicMethodUtils.SafeGetterDelegate<Message, object> _getRequest = null;

        /// <summary>
        /// Reflection-based method to get request message from a WCF exit call channel.
        /// </summary>
        private Message getRequestMessage(object asyncResult)
        {
            // The getter is built once, from the first async result's type, following Rpc then
            // Request, and is reused for every later call.
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getRequest, asyncResult, MessageGetterChain);
            return _getRequest.Call(asyncResult);
        }

        public override string getName()
        {
            return Name;
        }

        public String getDescription()
        {
            return "WCF Async Exit Correlator Interceptor";
        }

        protected internal WCFAsyncResolver GetResolver(object invokedObject)
        {
            // One resolver per interceptor, built from the first invoked object. OnMethodEnd
            // clears it so the next call builds its own.
            return _resolver ?? (_resolver = new WCFAsyncResolver(invokedObject));
        }

        protected override object OnMethodBegin(MethodExecutionEnv env)
        {
            ForkCorrelationInfo correlationInfo = TransactionMonitoringService.getTransactionMonitor().lookupForkedJobInstance(env.This);
            if (correlationInfo == null)
            {
                return null;
            }

            string correlationHeader;
            // Exact type match: subclasses such as ExitCallAsync take the else branch, whereas an
            // "is" test would send them here too.
            if (correlationInfo.GetType() == typeof(ForkCorrelationInfo))
            {
                //Exit Service Correlator: the backend service is called for the first time 
                //("Exit" service,our parent transaction <-- backend service)
                //(Given an async chain(EBK->FAQ->Service, where "EBK -> FAQ" is root transaction and "FAQ -> Service" is async transaction),
                // this is the exit call from FAQ to WCF Service) 
                correlationHeader = correlationInfo.getCorrelationHeader();
            }
            else
            {
                // Entry Service Correlator: the origin service backendservice is called again 
                // ("Entry" service, our parent transaction <-- origin service)
                // (Given an async chain(EBK->FAQ->Service, where "EBK -> FAQ" is root transaction and "FAQ -> Service" is async transaction),
                // this is the entry call from FAQ to WCF Service)
                var exit = correlationInfo as ExitCallAsync;
                correlationHeader = exit.GetBackEndCallCorrelationHeader();
                TransactionMonitoringService.getTransactionMonitor().trackForkedJobInstance(env.This, exit);
            }

            // With a null or empty header the request is left untouched.
            if (String.IsNullOrEmpty(correlationHeader))
            {
                //Nothing to do for this backend call, just go
                return null;
            }

            // When the limiter refuses the header, the call still goes out, just without it.
            if (AsyncCorrelationHeaderLimiter.CheckLimit(correlationHeader))
            {
                Message request = getRequestMessage(env.This);
                if (request == null)
                {
                    Log.Debug("Unable to get request message. This exit call will not be correlated.");
                    return null;
                }
                GetResolver(env.This).AddCorrelationHeader(request, correlationHeader);
            }

            // No state is handed to OnMethodEnd, which only resets the resolver.
            return null;
        }

        protected override void OnMethodEnd(object state, MethodExecutionEnv env)
        {
            _resolver = null;
        }

        public void Cleanup()
        {
        }
    }
}
