/*
 * Base class for MongoDB exit-point interceptors on synchronous calls. Its MethodBegin and
 * MethodEnd entry points unpack MethodExecutionEnv into onMethodBegin and onMethodEnd with
 * transformation id -1. The subclass-made helper is stored per thread, so exit-call creation and
 * snapshot details on one thread share it. The backend resolver is fetched again on every
 * MethodBegin into a field shared by all threads.
 */
using System;
using System.Threading;
using AlviRel.Agent.Interceptors.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    internal abstract class AMongoDbChannelSyncInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        protected static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.AMongoDbChanelSyncInterceptor");

        /// <summary>
        /// Null until the first MethodBegin, which keeps isHostResolverOnMethodBegin false until
        /// then.
        /// </summary>
        private AGenericExitTypeBackendResolver _resolver;

        public override string getDescription()
        {
            return getName() + " Interceptor";
        }

        protected abstract AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject, object[] paramValues);
        /// <summary>
        /// Per-thread storage so concurrent calls on different threads do not overwrite each
        /// other's helper. This depends on exit-call creation and snapshot details running on the
        /// same thread.
        /// </summary>
        private readonly ThreadLocal<AMongoDbChannelInterceptorHelper> _interceptorHelper = new ThreadLocal<AMongoDbChannelInterceptorHelper>();
        protected AMongoDbChannelInterceptorHelper InterceptorHelper { get { return _interceptorHelper.Value; } private set { _interceptorHelper.Value = value; } }


        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("MongoDB transaction started");
            // There is no try block, so an InvalidCastException from this cast propagates out of
            // MethodBegin.
            var genericExitPointDelegate =(MongoDBExitPointDelegate)TransactionMonitoringService.
                    getGenericExitPointDelegate("Mongo DB");
             _resolver = genericExitPointDelegate.getBackendResolver();
            // The returned state is what the caller later passes back into MethodEnd.
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("MongoDB transaction ended");
            // Because of the `as` cast, an env.Exception that is not an Exception reaches
            // onMethodEnd as null.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues,
            int transformationId)
        {
            try
            {
                // Stored before the exit call is built so later snapshot details on this thread
                // find it. If the factory throws, the thread keeps its previous helper.
                InterceptorHelper = CreateInterceptorHelper(className, methodName, invokedObject, paramValues);
                return InterceptorHelper.CreateCurrentExitCall(this);
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Error in constructing MongoDBExitCall");
            }

            return null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Host resolution at begin is enabled once any MethodBegin has stored a resolver.
            return _resolver != null;
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue,
            IRequestDataStore context, CurrentExitCall exitCall)
        {
            return _resolver;
        }

        /// <summary>
        /// No header carrier is returned, so no correlation header is injected into the call.
        /// </summary>
        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            return null;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject,
            string className, string methodName, object[] paramValues, Exception thrownException, object returnValue,
            SnapshotExitCall exitCallDetail)
        {
            // Uses this thread's helper and, unlike the async variant, does not call the base
            // implementation.
            InterceptorHelper.AddBackendCallDetailsForSnapshot(exitCallDetail);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CUSTOM;
        }

        protected internal override string getExitPointName()
        {
            return "Mongo DB";
        }
    }
}
