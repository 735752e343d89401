/*
 * Tracks calls into directory services as exit calls by forwarding the intercepted method's begin
 * and end to the base tracked hooks. The parameters are converted first, and -1 is passed as the
 * transformation id. The base class asks the overrides for a plain exit call, a lazily created
 * DirectoryServicesResolver, a path-based snapshot detail and the DOTNETDirectoryServices exit
 * point type. The resolver lives in an instance field from its first use until MethodEnd resets
 * it, so everything the base class does for one call shares it. Correlation and header carriers
 * are disabled.
 */
using System;
using System.Web;
using System.DirectoryServices;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    class DirectoryServicesExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "Directory Services Exit";
        /// <summary>
        /// Null between calls; GetResolver creates the resolver and MethodEnd discards it.
        /// </summary>
        private DirectoryServicesResolver _resolver;

        private readonly static LazyLogger Log = new LazyLogger("com.alvirel.tm.DirectoryServicesExitInterceptor");

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext,
            AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject,
            string className, string methodName, object[] paramValues, int transformationId)
        {
            // The exit call depends only on the interceptor passed in; the other arguments are
            // ignored.
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            // The id comes from the fast registry's entry for this interceptor.
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.DirectoryServicesExitInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Directory Services Exit Interceptor";
        }

        public bool IsExit => false;

        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("Directory Services Exit transaction started");
            // The result of the base tracked begin is returned as is, and MethodEnd later forwards
            // its own state argument to the base end hook.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("Directory Services Exit transaction ended");
            // A non-Exception value in env.Exception becomes null through the as cast.
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues),
                env.Exception as Exception, env.Returnvalue, -1);
            // Reset after the base end hook, so the next intercepted call starts with a fresh
            // resolver.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Host resolution is requested at method begin; DirectorySearcherExitInterceptor
            // returns false here.
            return true;
        }

        protected internal DirectoryServicesResolver GetResolver()
        {
            // Lazily creates the resolver and then reuses the cached one.
            return _resolver ?? (_resolver = new DirectoryServicesResolver());
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue,
            IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver();
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues,
            object returnValue)
        {
            // No carrier is needed, because neither begin nor end correlates transactions.
            return null;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {
            // Uses the resolver's path for the invoked object as the detail string of the snapshot
            // exit call.
            exitCallDetail.setDetailString(GetResolver().GetPath(invokedObject));
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETDirectoryServices;
        }
    }
}
