/*
 * Base class for MongoDB exit-point interceptors on asynchronous channel calls. For each call,
 * createCurrentExitCall asks the subclass for a helper, builds the exit call through that helper,
 * and keys the helper by the exit call in a weak table. Snapshot details for a call can therefore
 * still reach that call's own helper after later calls have replaced InterceptorHelper. The
 * backend resolver is fetched lazily from the "Mongo DB" generic exit-point delegate. Completion
 * of the returned task is checked through TaskReflector.
 */
using System;
using System.Runtime.CompilerServices;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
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
    internal abstract class AMongoDbChannelAsyncInterceptor : AExitPointInterceptorAsyncBegin
    {
        protected static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.AMongoDbChanelAsyncInterceptor");

        private AGenericExitTypeBackendResolver _resolver;
        /// <summary>
        /// Fetched on first use, then reused. No lock is taken, so concurrent first calls may each
        /// fetch it, and the last write wins. The cast throws InvalidCastException if the delegate
        /// is not a MongoDBExitPointDelegate.
        /// </summary>
        protected AGenericExitTypeBackendResolver Resolver {
            get {
                if (_resolver == null) {
                    var genericExitPointDelegate = (MongoDBExitPointDelegate) TransactionMonitoringService.
                        getGenericExitPointDelegate("Mongo DB");
                    _resolver = genericExitPointDelegate.getBackendResolver();
                }
                return _resolver;
            }
        }

        /// <summary>
        /// Holds the helper from the most recent createCurrentExitCall on this instance, shared by
        /// all threads. It serves only as a fallback when the weak table has no entry.
        /// </summary>
        protected AMongoDbChannelInterceptorHelper InterceptorHelper { get; private set; }

        /// <summary>
        /// Keyed by exit-call identity. Keys are held weakly, so an entry disappears once its exit
        /// call is collected and does not keep the call or its helper alive.
        /// </summary>
        private readonly ConditionalWeakTable<CurrentExitCall, AMongoDbChannelInterceptorHelper> _helpersByExitCall =
            new ConditionalWeakTable<CurrentExitCall, AMongoDbChannelInterceptorHelper>();


        public override string getDescription()
        {
            return getName() + " Interceptor";
        }

        protected abstract AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject, object[] paramValues);

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues,
            int transformationId)
        {
            try
            {
                var helper = CreateInterceptorHelper(className, methodName, invokedObject, paramValues);
                InterceptorHelper = helper;
                var exitCall = helper.CreateCurrentExitCall(this);
                if (exitCall != null)
                {
                    // ConditionalWeakTable.Add throws ArgumentException for a key that is already
                    // present, so any existing entry is removed first.
                    _helpersByExitCall.Remove(exitCall);
                    _helpersByExitCall.Add(exitCall, helper);
                }
                return exitCall;
            }
            catch (Exception ex)
            {
                // Any failure here, including one in the subclass's helper factory, results in a
                // null exit call.
                Log.Warn(ex, "Error in constructing MongoDBExitCall");
            }

            return null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        /// <summary>
        /// Always true, whereas the synchronous variant enables this only once a resolver has been
        /// fetched.
        /// </summary>
        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue,
            IRequestDataStore context, CurrentExitCall exitCall)
        {
            return Resolver;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CUSTOM;
        }

        protected internal override string getExitPointName()
        {
            return "Mongo DB";
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject,
            string className, string methodName, object[] paramValues, Exception thrownException, object returnValue,
            SnapshotExitCall exitCallDetail)
        {
            AMongoDbChannelInterceptorHelper helper;
            // A null exit call or a missing entry falls back to the helper of the latest call made
            // on this interceptor.
            if (currentExitCall == null || !_helpersByExitCall.TryGetValue(currentExitCall, out helper))
            {
                helper = InterceptorHelper;
            }
            helper.AddBackendCallDetailsForSnapshot(exitCallDetail);
            base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);
        }
        protected internal override string GetContinuationDetails(object invokedObject, object[] paramValues, Exception thrownException,
            object returnValue, CurrentExitCall currentExitCall)
        {
            // The cast relies on the exit call having been created by the helper as a
            // MongoDBExitCall. The database name becomes the continuation detail.
            return ((MongoDBExitCall)currentExitCall).getDatabaseName();
        }

        /// <summary>
        /// The returned task object itself links the call's start to its completion.
        /// </summary>
        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            return returnValue;
        }

        /// <summary>
        /// Intentionally empty: no header is rewritten for MongoDB calls.
        /// </summary>
        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException,
            object returnValue, string headerName, string headerValue)
        {
        }
        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            var asyncResult = returnValue;
            // A null return value counts as not yet completed.
            return asyncResult != null ? TaskReflector.getInstance().IsCompleted(asyncResult) : false;
        }
    }
}
