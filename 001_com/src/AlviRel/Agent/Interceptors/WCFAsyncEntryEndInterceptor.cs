/*
 * Handles the End side of an asynchronous WCF entry. MethodBegin correlates the incoming
 * IAsyncResult with the state recorded by the Begin method, and MethodEnd uses that state to close
 * the tracked transaction.
 */
using System;

using com.alvirel.ee.util;
using AlviRel.Agent.Interceptors.AsyncUtils;

namespace AlviRel.Agent.Interceptors
{
    class WCFAsyncEntryEndInterceptor : AWCFEntryInterceptor, IInterceptor
    {
        public new const string Name = "WCF Async Entry End";

        public override string getName() => Name;

        public override string getDescription() => "WCF Async Entry End Interceptor";

        public object MethodBegin(MethodExecutionEnv env)
        {
            //Retrieve the state object hat was stored as part of the begin method
            var asyncResult = env.ParameterValues[2] as System.IAsyncResult;
            // A null here, including when the third argument is not an IAsyncResult, makes
            // MethodEnd return early.
            if (asyncResult == null)
                return null;

            return asyncResult.CorrelateEndMethod(env.DeclaringType, env.MethodName);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Without a BtValue from correlation there is no begin state to end, so the call is
            // skipped.
            var btValue = state as BtValue;
            if (btValue == null)
                return;

            //End the call
            MethodEndTracked(btValue.interceptorState, env);
        }
    }
}
