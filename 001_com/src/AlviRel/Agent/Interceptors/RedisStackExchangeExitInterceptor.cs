/*
 * Records calls on a StackExchange.Redis connection as exit calls to a cache backend named "Redis
 * Cache". MethodBegin and MethodEnd forward to the base class's tracked begin and end with
 * converted parameters and transformation id -1. Host resolution happens at method begin through a
 * single RedisStackExchangeResolver that this instance creates lazily and then reuses; snapshot
 * details come from the same resolver applied to the invoked object. No correlation header is
 * written: correlation is off at both begin and end, and no header carrier is supplied.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
using System;
using System.Threading;
using CallType = com.alvirel.ee.controller.api.constants.CallType;
using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using AlviRel.Common.Utilities;
using TypeUtils = AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using static AlviRel.Agent.Instrumentors.Redis;
using AlviRel.Agent.Interceptors.BackendResolvers;

namespace AlviRel.Agent.Interceptors
{
    class RedisStackExchangeExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RedisStackExchangeExitInterceptor");

        public const string Name = "Redis StackExchange Exit";
        public string TransactionName { get; set; }
        /// <summary>
        /// Created on first use and then shared by every call through this interceptor instance,
        /// across threads.
        /// </summary>
        private RedisStackExchangeResolver _backendResolver;

        private RedisStackExchangeResolver GetOrCreateResolver()
        {
            // EnsureInitialized stores a new resolver only while the field is still null. Under a
            // race the factory may run more than once, but only one instance is kept and every
            // caller gets that one.
            return LazyInitializer.EnsureInitialized(ref _backendResolver,
                () => new RedisStackExchangeResolver());
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.RedisStackExchangeExitInterceptor);
        }


        public override string getName()
        {
            return Name;
        }


        public override string getDescription()
        {
            return "Redis StackExchange Exit Interceptor";
        }

        /// <summary>
        /// Together with the CACHE exit type below, this fixed name is what the exit call is
        /// reported under.
        /// </summary>
        protected internal override string getExitPointName()
        {
            return "Redis Cache";
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CACHE;
        }


        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("Redis StackExchange Exit transaction started");
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("Redis StackExchange Exit transaction ended");
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        }


        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject,
            string className, string methodName,
            object[] paramValues, Exception thrownException,
            object returnValue, IRequestDataStore context,
            CurrentExitCall exitCall)
        {
            return GetOrCreateResolver();
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            // Correlation is disabled at both points, so the base class never asks for a carrier
            // or writes a header for Redis calls.
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues,
            object returnValue)
        {
            // A null carrier leaves the base class nothing to place a header on.
            return null;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The invoked object is handed to GetDetails through TypeUtils.Marker.Mark with
            // IConnectionMultiplexer as the type argument, and the result becomes the snapshot
            // detail string.
            exitCallDetail.setDetailString(GetOrCreateResolver().GetDetails(TypeUtils.Marker.Mark<IConnectionMultiplexer>(invokedObject)));
        }
    }
}
