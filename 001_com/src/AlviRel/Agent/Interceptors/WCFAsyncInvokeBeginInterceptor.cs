/*
 * Picks, per thread, how the WCF async exit call will be continued, just before the intercepted
 * call runs. It looks for an AsyncCallback in the call message's arguments and clears the choice
 * again once the call ends.
 */
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Log;
using System;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;

namespace AlviRel.Agent.Interceptors
{
    class WCFAsyncInvokeBeginInterceptor : AAsyncHelperInterceptor
    {
        private new static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFAsyncInvokeBeginInterceptor");

        public new const string Name = "WCF Async InvokeBegin";

        public override string getName() => Name;

        public string getDescription() => "WCF Async InvokeBegin Interceptor";


        protected override object OnMethodBegin(MethodExecutionEnv env)
        {
            // Throws InvalidCastException if the first parameter is not an IMethodCallMessage.
            var callMsg = (IMethodCallMessage)env.ParameterValues[0];
            // With fewer than two arguments the second-to-last slot cannot hold the callback, so
            // continuation tracking is turned off.
            if (callMsg.ArgCount < 2)
            {
                Log.Debug("IMethodCallMessage in ServiceChannelProxy.InvokeBeginService unexpectedly contains less than 2 arguments. Callback won't be tracked.");
                WCFAsyncBeginExitInterceptor.ContinuationType = ContinuationType.None;
            }
            else
            {
                // The callback sits in the second-to-last slot; with ArgCount 3 it is read from
                // Args[1].
                var callback = callMsg.Args[callMsg.ArgCount - 2] as AsyncCallback;
                // Any value that is not an AsyncCallback, null included, is treated as a Task
                // continuation.
                WCFAsyncBeginExitInterceptor.ContinuationType = callback != null ? ContinuationType.Callback : ContinuationType.Task;
                Log.Trace($"Set thread static WCF async exit continuation type to {WCFAsyncBeginExitInterceptor.ContinuationType}");
            }
            // No state is returned because the choice travels through the thread-static field
            // instead.
            return null;
        }

        protected override void OnMethodEnd(object state, MethodExecutionEnv env)
        {
            WCFAsyncBeginExitInterceptor.ContinuationType = ContinuationType.None; //just to be sure - call might have thrown an exception
            Log.Trace("Cleared thread static WCF async exit continuation type.");
        }

    }
}
