/*
 * Tracks calls to Azure Blob storage as FILE_SERVER exit calls that report metrics and resolve the
 * backend on method begin. A per-thread AzureBlobResolver, created lazily from the invoked object,
 * supplies the backend, the snapshot detail string and the exit point name. MethodEnd clears it
 * after the base end logic has used it. For begin/end style calls that provide no instance, the
 * first argument is used as the invoked object.
 */
using System;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// A method interceptor to track exit calls to Azure Blob storage.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal class AzureBlobExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureBlobExitInterceptor");
        public string TransactionName { get; set; }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // A plain exit call carrying no extra state; backend details come from the resolver
            // instead.
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureBlobExitInterceptor);
        }

        public const string Name = "Azure Blob Exit";

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Azure Blob Exit Interceptor";
        }

        public bool IsExit
        {
            get { return true; }
        }

        protected internal AzureBlobResolver GetResolver(object invokedObject)
        {
            // Reuses this thread's resolver if one exists, so invokedObject only matters on the
            // first call after the resolver was cleared.
            return _resolver ?? (_resolver = new AzureBlobResolver(invokedObject));
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("Azure Blob Exit transaction started");

            // For .NET Async functions "this" is not provided. This only applies with the use of begin and end methods so the logic is put here
            // instead of modifying every Async method.
            if (env.This == null) {
                // Example: a Begin call with no instance whose first argument is the blob object
                // makes that object This, and the resolver created for it is marked with
                // IsExecutorClass.
                env.SetThis(env.ParameterValues[0]);
                GetResolver(env.This).IsExecutorClass = true;
            }

            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("Azure Blob Exit transaction ended");

            // For async functions env.This is not defined on end so we need to set it
            if (env.This == null) {
                // Only This is restored here; the resolver created in MethodBegin is still on the
                // thread, so IsExecutorClass is not set again.
                env.SetThis(env.ParameterValues[0]);
            }
            // The base end logic still reads the resolver, for example through getExitPointName,
            // so it must run before the resolver is dropped below.
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);

            // Dropping the resolver stops state from carrying over to the next call on this
            // thread.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            // Marks these exit calls as metric-reporting.
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Required to populate the URI correctly
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context,
            CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject);
        }

        /// <summary>
        /// No correlation header is injected or read on either end, which matches getHeaderCarrier
        /// returning null.
        /// </summary>
        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            return null;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject,
            string className, string methodName, object[] paramValues, Exception thrownException, object returnValue,
            SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail string is built by this thread's resolver from the invoked
            // object.
            exitCallDetail.setDetailString(GetResolver(invokedObject).GetDetails(invokedObject));
        }

        protected internal override string getExitPointName()
        {
            // Falls back to "AzureBlob" when this thread has no resolver, for example after
            // MethodEnd has cleared it.
            return _resolver == null ? "AzureBlob" : _resolver.getExitPointName();
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.FILE_SERVER;
        }

        /// <summary>
        /// ThreadStatic gives each thread its own resolver, starting as null, so blob calls on
        /// different threads never share one.
        /// </summary>
        [ThreadStatic]
        private static AzureBlobResolver _resolver;
    }
}
