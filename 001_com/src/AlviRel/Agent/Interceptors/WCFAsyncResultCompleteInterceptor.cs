/*
 * Reacts to completion of a WCF async result, correlating on the async result instance itself and
 * reading whether it completed synchronously from the first parameter.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    class WCFAsyncResultCompleteInterceptor : AAsyncResultCompleteInterceptor
    {

        public const string Name = "WCF AsyncResult Complete";

        public override string getName() { return Name; }

        protected override object GetCorrelationObject(MethodExecutionEnv env)
        {
            return env.This;
        }

        protected override bool CompletedSynchronously(MethodExecutionEnv env)
        {
            // The first parameter must be a boxed bool; any other value makes the cast throw.
            return (bool)env.ParameterValues[0];
        }

    }
}
