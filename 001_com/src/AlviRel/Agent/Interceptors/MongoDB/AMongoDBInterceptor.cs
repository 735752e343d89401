/*
 * Base for the MongoDB exit-point interceptors. MethodBegin fetches the generic exit-point
 * delegate registered as "Mongo DB", keeps its backend resolver in an instance field, and forwards
 * the invoked object, declaring type, method name and converted parameters to onMethodBegin.
 * MethodEnd forwards the same values plus the thrown exception and return value to onMethodEnd.
 * The protected overrides answer the inherited exit-point logic: createCurrentExitCall builds a
 * MongoDBExitCall from host, port and database read through a reflector cached per invoked object,
 * and the stored resolver is handed back as the backend resolver. Correlation and header carriers
 * are switched off, and _resolver stays null until MethodBegin has run.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    abstract class AMongoDBInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        private const string Name = "MongoDB";

        protected static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AMongoDBInterceptor");

        /// <summary>
        /// Static, so one flag is shared by every subclass and instance: the sync query subclass
        /// sets it after a failed snapshot detail so later failures log at trace level, and clears
        /// it after a success so the next failure warns again.
        /// </summary>
        protected static bool AddBackendCallDetailsFailed;

        /// <summary>
        /// Replaced on every MethodBegin with the resolver of the "Mongo DB" delegate; while it is
        /// null, isHostResolverOnMethodBegin answers false.
        /// </summary>
        private AGenericExitTypeBackendResolver _resolver;
        /// <summary>
        /// Built for the invoked object, and again when a call has another one.
        /// </summary>
        private Mongo10CollectionReflector _reflector;
        /// <summary>
        /// The object the cached reflector was built for.
        /// </summary>
        private object _reflected;

        /// <summary>
        /// Passed to every reflector this class builds; the sync query subclass turns it on.
        /// </summary>
        protected virtual bool ShouldDrillIntoEnvironment => false;

        public override string getDescription()
        {
            return getName() + " Interceptor";
        }

        public bool IsExit => true;

        /// <summary>
        /// The reflector is cached lazily with no lock, per invoked object.
        /// </summary>
        protected Mongo10CollectionReflector GetReflector(object invokedObject)
        {
            // Reference comparison: two calls on the same collection object reuse one reflector,
            // while a call on a different object, even an equal one, rebuilds it.
            if (_reflector == null || _reflected != invokedObject)
            {
                _reflector = new Mongo10CollectionReflector(invokedObject, ShouldDrillIntoEnvironment);
                _reflected = invokedObject;
            }
            return _reflector;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("MongoDB transaction started");
            // The name passed here matches getExitPointName; the result is cast to the MongoDB
            // delegate type to reach its backend resolver.
            var m = (MongoDBExitPointDelegate)TransactionMonitoringService.getGenericExitPointDelegate("Mongo DB");
            _resolver = m.getBackendResolver();

            // -1 is the transformation id; the correlation overrides below ignore it and answer
            // false.
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("MongoDB transaction ended");
            this.onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues,
            int transformationId)
        {
            try
            {
                var reflector = GetReflector(invokedObject);
                // The port is passed as a string, so 27017 becomes "27017"; the second and last
                // arguments are null.
                return new MongoDBExitCall(this, null, reflector.Host, reflector.Port.ToString(), reflector.Database, null);
            }
            catch (Exception e)
            {
                Log.Warn(e, "Error in constructing MongoDBExitCall");
            }
            // Reached only when reading host, port or database throws; the failure is logged and
            // no exit call is returned.
            return null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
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

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return _resolver;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            return null;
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
