/*
 * Reports outgoing HttpWebRequest calls as HTTP exit calls for transaction monitoring. MethodBegin
 * skips a request already held in a shared, bounded, weak-keyed identity set; otherwise it hands
 * the call to the base class's tracked begin, and the createCurrentExitCall override adds the
 * request to that set. MethodEnd passes the outcome to the tracked end, first clearing any
 * exception that the 404-ignore setting matches. The base class calls back into this class for the
 * backend resolver, the header carrier (the request itself) and the snapshot URL, which is taken
 * with or without its query. A per-thread resolver is built on demand and dropped after each
 * MethodEnd.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net;
using com.alvirel.ee.agent;
using com.alvirel.ee.agent.appagent;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.@config;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;
using AlviRel.Log;
using ContextStoreKey = System.String;
using ContextStoreKeys = System.Collections.Generic.ISet<System.String>;
using ContextStoreValue = System.Object;
using AlviRel.Agent.Interceptors.BackendResolvers;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Works in two roles: the host drives it as an IInterceptor through MethodBegin and MethodEnd,
    /// and the fast exit-point base class consults its overrides during those calls.
    /// </summary>
    internal class HTTPRequestExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
     {
        public const String Name = "HttpWebRequest GetResponse exit";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HTTPRequestExitInterceptor");

        /// <summary>
        /// Holds requests already tracked as exit calls. Entries are compared by reference identity
        /// and held weakly, so a collected request drops out. Past 1000 entries, ForceCleanUpAction
        /// evicts a slice of them. The set is static, so every instance and thread shares it.
        /// </summary>
        private static readonly BoundedConcurrentReferenceHashSet<HttpWebRequest> _cache =
         new BoundedConcurrentReferenceHashSetBuilder<HttpWebRequest>()
                .withUpperLimit(1000)
                .withPolicy(BoundsPolicy.CALL_ACTION_IF_BOUND_EXCEEDED)
                .withAction(new ForceCleanUpAction<HttpWebRequest>())
                .withServiceName(typeof(HTTPRequestExitInterceptor).Name)
                .withPropertyName("HttpWebRequest-CurrentExitCall-Limit")
                .withKeyType(ConcurrentReferenceHashMap.ReferenceType.WEAK)
                .withOptions(EnumSet.of(ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS))
                .withStaleEntryListener(new StaleRemoveLoggerHandler())
                .build();
        
        public string TransactionName { get; set; }
        
        /// <summary>
        /// Always returns a new exit call. The result of add only chooses which trace line is
        /// logged. The cast throws InvalidCastException if the invoked object is not an
        /// HttpWebRequest.
        /// </summary>
        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, Object invokedObject, System.String className, System.String methodName, Object[] paramValues, int transformationId) {
            CurrentExitCall result = new CurrentExitCall(aFastTransactionExitPointInterceptor);
            
            if(_cache.add((HttpWebRequest) invokedObject)) {
                Log.Trace($"Track Exit Call for HttpWebRequest {invokedObject.DescriptionOf(className, methodName, paramValues)}: {result.DescriptionOf()}");
                return result;
            }
            Log.Trace($"Already Tracked Exit Call for HttpWebRequest {invokedObject.DescriptionOf(className, methodName, paramValues)}");
            return result;
        }

        public override int getInterceptorId() {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.HTTPRequestExitInterceptor);
        }

        public override string getName() {
            return Name;
        }

        public override string getDescription() {
            return "HttpWebRequest GetResponse exit Interceptor";
        }

        /// <summary>
        /// ThreadStatic gives each thread its own slot. GetResolver fills it on demand, and
        /// MethodEnd clears it, so every call on a thread starts with a fresh resolver.
        /// </summary>
        [ThreadStatic]
        private static BackendResolvers.HTTPRequestResolver _resolver;

        public string InterceptorName =>
            Name;

        public bool IsExit => true;

        /// <summary>
        /// Returning null for a request already in the set keeps a repeated call on the same
        /// request from starting a second tracked exit call. Both begin and end pass -1 as the
        /// transformation id.
        /// </summary>
        public ContextStoreValue MethodBegin(MethodExecutionEnv env) {
            if (_cache.contains((HttpWebRequest) env.This)) {
                Log.Trace($"Skip Already Tracked Exit Call for HttpWebRequest {env.This.DescriptionOf(env)}");
                return null;
            }

            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName,
              MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(ContextStoreValue state, MethodExecutionEnv env) {
            var exception = env.Exception as Exception;

            // A failure that the node property treats as an ignorable 404 is set to null here, so
            // the tracked end receives no exception for that call.
            if (exception != null && HttpConfiguration.NodePropertyIgnores404Exception(exception)) {
                exception = null;
            }

            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName,
                    MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), exception, env.Returnvalue, -1);

            _resolver = null; //can be reassigned for each call, so need to reset after each MethodEnd
        }

        protected internal override bool isMetricsReporter() {
            return true;
        }


        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall) {
            return true;
        }

        /// <summary>
        /// Ignores every argument and returns the thread's cached resolver, so begin, end and
        /// snapshot code on one thread share an instance until MethodEnd resets it.
        /// </summary>
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall) {
            return GetResolver();
        }


        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId) {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId) {
            return false;
        }


        /// <summary>
        /// The intercepted request serves as the carrier, so setHeaderOnCarrier receives this same
        /// request object.
        /// </summary>
        protected internal override Object getHeaderCarrier(Object invokedObject, Object[] paramValues, Object returnValue) {
            return invokedObject;
        }

        /// <summary>
        /// Asks the transaction monitor's correlator for the header value for the current context.
        /// </summary>
        protected internal override System.String produceCorrelationHeader(ICurrentTransactionContext context) {
            return TransactionMonitoringService.getTransactionMonitor().getTxCorrelator().getCorrelationHeader(context);
        }

        protected internal override void setHeaderOnCarrier(Object carrier, System.String headerName, System.String headerValue) {
            HTTPRequestResolver.AddHeader(carrier, headerName, headerValue);
        }

        protected internal override bool canWriteExtraHeaders() {
            // Specify that this exit point interceptor can have extra headers added
            return true;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            Object invokedObject, System.String className,
            System.String methodName, Object[] paramValues,
            Exception thrownException, Object returnValue,
            SnapshotExitCall exitCallDetail) {

            // if the user wants to scrub query params and fragments from URLs, it's probably because
            // those params contain secure/confidential data. So avoid using these to fill in the report URI
            if (HttpConfiguration.NoQuery) {
                exitCallDetail.setDetailString(DotNetAgent.Kernel.getDataScrubber().
                    scrubURL(GetResolver().GetUrlNoQuery(invokedObject, paramValues)));
            }
            else
            {
                // Without NoQuery, the request's full Address, query and all, is scrubbed and
                // stored as the detail string.
                var webRequest = GetResolver().GetWebRequest(invokedObject);
                exitCallDetail.setDetailString(DotNetAgent.Kernel.getDataScrubber().
                    scrubURL(webRequest.Address.ToString()));
            }
        }

        /// <summary>
        /// Lazily creates the resolver in the thread-static field. Because the field is per thread,
        /// two threads never share an instance.
        /// </summary>
        HTTPRequestResolver GetResolver()
        {
            return _resolver ?? (_resolver = new HTTPRequestResolver());
        }

        protected internal override TransactionExitPointType? getExitPointType() {
            return TransactionExitPointType.HTTP;
        }

        /// <summary>
        /// Runs when the set exceeds its bound and removes a fifth of the limit, never fewer than
        /// one entry. With the limit of 1000: max(1, 1000*20/100) = 200 removals.
        /// </summary>
        private sealed class ForceCleanUpAction<T> : ICustomAction where T : class {
            public void aboveCapacity(IBoundedCollection collection) {
                // Any other collection type is left untouched apart from a logged warning.
                var cache = collection as BoundedConcurrentReferenceHashSet<T>;
                if (cache == null) {
                    Log.Warn($"Cannot Force Cleanup unexpected collection type: <{collection.DescriptionOf()}>");
                    return;
                }

                var limit = collection.getBoundsEnforcer().getUpperLimit();
                // Integer division can reach zero for small limits. For example, a limit of 3
                // gives 3*20/100 = 0, which Math.Max raises to 1.
                var count = Math.Max(1, limit * 20 / 100);
                var actives = cache.getSet();
                Log.Trace($"Force Cleanup [{count}] out of [{actives.Count}] active entries in collection <{collection.DescriptionOf()}>[{limit}] exceeding bounds limit");
                // Entries are taken in the set's own enumeration order, not by age, so which
                // requests are evicted is not chosen.
                foreach (var entry in actives.Take(count)) {
                    var removed = cache.remove(entry);
                    Log.Trace($"Force Cleanup {entry.DescriptionOf()}: {removed}");
                }
            }

            /// <summary>
            /// Keeps no state, so there is nothing to reset.
            /// </summary>
            public void reset() {
            }
        }
        /// <summary>
        /// Only writes a trace line when a collected request's stale entry is purged; it keeps no
        /// count.
        /// </summary>
        private sealed class StaleRemoveLoggerHandler : ConcurrentReferenceHashMap.StaleEntryListener {
            public void removed() {
                Log.Trace("Purged Disposed HttpWebRequest");
            }
        }
    }
}
