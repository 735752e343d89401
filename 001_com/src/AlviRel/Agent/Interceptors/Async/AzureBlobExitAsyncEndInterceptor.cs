/*
 * End-side Azure Blob exit interceptor that only chooses the object used to find the matching
 * begin call.
 */
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.BackendResolvers;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class AzureBlobExitAsyncEndInterceptor : AExitPointInterceptorAsyncEnd
    {
        public const string Name = "Azure Blob Exit Async End";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureBlobExitAsyncEndInterceptor");

        public override string getName()
        {
            return Name;
        }

        protected internal override object GetCorrelationObject(MethodExecutionEnv env)
        {
            // The first argument is used when there is at least one; with no arguments or a null
            // ParameterValues, the invoked object is used instead.
            return env.ParameterValues != null && env.ParameterValues.Length > 0 ? env.ParameterValues[0] : env.This;
        }
    }
}
