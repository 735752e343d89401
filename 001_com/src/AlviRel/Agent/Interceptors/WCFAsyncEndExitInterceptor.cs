/*
 * Handles the end of an asynchronous WCF call as part of an exit point. The async-end base class
 * does the tracking; this class supplies only its names and the object that ties the end to its
 * beginning, which is the third parameter of the intercepted call. Cleanup has nothing to release.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Channels;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;

using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;

namespace AlviRel.Agent.Interceptors
{
    class WCFAsyncEndExitInterceptor : AExitPointInterceptorAsyncEnd, ICachedInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFAsyncEndExitInterceptor");

        public const string Name = "WCF Async End Exit";

        public override string getName() { return Name; }

        public string getDescription() { return "WCF Async End Exit Interceptor"; }


        protected internal override object GetCorrelationObject(MethodExecutionEnv env)
        {
            // Index 2 must exist; a call with fewer than three parameters throws
            // IndexOutOfRangeException.
            return env.ParameterValues[2];
        }

        public void Cleanup()
        {
        }

    }
}
