/*
 * Completes asynchronous HTTP request exit calls on the async-end side, using the request object
 * itself to correlate with the begin.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    // ReSharper disable once InconsistentNaming
    internal class HTTPRequestAsyncEndInterceptor : AExitPointInterceptorAsyncEnd
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HTTPRequestAsyncEndInterceptor");

        /// <summary>
        /// `new` hides the base class's Name constant, so code that refers to this type sees this
        /// name.
        /// </summary>
        public new const string Name = "HTTPRequest Async End Exit";

        public override string getName()
        {
            return Name;
        }

        public string getDescription()
        {
            return "HTTPRequest Async End Exit Interceptor";
        }

        protected internal override object GetCorrelationObject(MethodExecutionEnv env)
        {
            // The invoked request instance, not a return value, is the correlation key handed back
            // to the async-end base class.
            return env.This;
        }
    }
}
