/*
 * Reports directory-searcher calls as exit calls to a directory-services backend, using the base
 * exit-point interceptor's tracked begin and end hooks. MethodBegin and MethodEnd convert the
 * environment's parameters and pass them on, with -1 as the transformation id. The base class then
 * calls back into the overrides below for the exit call object, the backend resolver, the snapshot
 * detail and the exit point type. One DirectoryServicesResolver is created lazily for each call
 * and dropped in MethodEnd, so backend resolution and the snapshot path use the same instance
 * within a call. Correlation is off at begin and at end, and no header carrier is supplied.
 */
using System;
using System.Web;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    class DirectorySearcherExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "Directory Searcher Exit";

        /// <summary>
        /// Filled on demand by GetResolver and reset to null at the end of MethodEnd, so a call
        /// never reuses the previous call's resolver.
        /// </summary>
        private DirectoryServicesResolver _resolver;

        private readonly static LazyLogger Log = new LazyLogger("com.alvirel.tm.DirectorySearcherExitInterceptor");

        public string TransactionName { get; set; }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext,
            AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject,
            string className, string methodName, object[] paramValues, int transformationId)
        {
            // Builds a plain exit call bound to the calling interceptor and ignores the
            // transaction context, invoked object and parameters.
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            // Looks up the numeric id by this interceptor's enum entry in the fast registry, so
            // the registry must contain a matching entry.
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.DirectorySearcherExitInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Directory Searcher Exit Interceptor";
        }

        public bool IsExit => false;

        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("Directory Searcher Exit transaction started");
            // Returns whatever the base tracked begin produces; MethodEnd passes its state
            // argument unchanged to onMethodEndTracked.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("Directory Searcher Exit transaction ended");
            // The exception is converted with as, so a value that is not an Exception reaches the
            // base class as null instead of throwing.
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues),
                env.Exception as Exception, env.Returnvalue, -1);
            // The field is cleared only after the end hook has run, so any resolution or snapshot
            // work done inside that hook still sees this call's resolver.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Host resolution is not requested at method begin here, while
            // DirectoryServicesExitInterceptor returns true.
            return false;
        }

        protected internal DirectoryServicesResolver GetResolver()
        {
            // The first call creates the resolver and later calls reuse it until MethodEnd clears
            // the field.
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
            // No carrier is returned; correlation is also switched off at both begin and end.
            return null;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail string is the path that the resolver derives from the invoked
            // object.
            exitCallDetail.setDetailString(GetResolver().GetPath(invokedObject));
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETDirectoryServices;
        }
    }
}
