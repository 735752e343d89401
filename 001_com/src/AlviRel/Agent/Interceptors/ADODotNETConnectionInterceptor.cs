/*
 * Exit-point interceptor for ADO.NET connection calls. MethodBegin builds a backend resolver from
 * the invoked IDbConnection, stores it in the _resolver field, and then runs the tracked begin.
 * MethodEnd runs the tracked end and then drops the resolver, and Cleanup drops it too. The
 * overrides all read that one field. The resolver's ResolveHostBeforeConnect flag picks whether
 * the host is resolved at method begin or at method end. The same resolver feeds backend
 * resolution and the snapshot details. Transaction correlation is off at both ends, and no header
 * carrier is offered. The field belongs to the interceptor instance and is not per thread, so it
 * only holds the right value between a matching begin and end.
 */
using System;
using System.Data;
using AlviRel.Agent.Interceptors.BackendResolvers.ADO;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    class ADOdotNETConnectionInterceptor : AFastTransactionExitPointInterceptor, IInterceptor, ICachedInterceptor

    {

        public object MethodBegin(MethodExecutionEnv env)
        {
            // The resolver must be set before the tracked begin, because
            // isHostResolverOnMethodBegin and getBackendResolver read _resolver during that call.
            // A target that is not an IDbConnection is passed on as null.
            _resolver = ADOUtils.CreateBackendResolver(env.This as IDbConnection);
            // Parameters are converted first, and -1 is passed as the transformationId instead of
            // the environment's context id.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);

            // Cleared after the tracked end so that a later call cannot pick up the resolver built
            // for another connection.
            _resolver = null;
        }

        //-------------------------------------------------------------------------------

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, String className,
                                                                          String methodName, object[] paramValues, int transformationId)
        {

            // Only the interceptor is recorded. The BT context and the invocation arguments are
            // not used.
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // With a resolver, exactly one of this and isHostResolverOnMethodEnd is true, chosen
            // by ResolveHostBeforeConnect. Without a resolver, both are false.
            return _resolver != null && _resolver.ResolveHostBeforeConnect;
        }

        protected internal override bool isHostResolverOnMethodEnd(CurrentExitCall currentExitCall)
        {
            return _resolver != null && !_resolver.ResolveHostBeforeConnect;
        }

        protected internal override IFastBackendResolver getBackendResolver(Object invokedObject, String className, String methodName, Object[] paramValues,
                                                                            Exception thrownException, Object returnValue, IRequestDataStore context,
                                                                            CurrentExitCall exitCall)
        {
            // This is the same instance created in MethodBegin, or null once MethodEnd or Cleanup
            // has run.
            return _resolver;
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            // Both correlation hooks return false and getHeaderCarrier returns null, so this exit
            // never carries a correlation header.
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override Object getHeaderCarrier(Object invokedObject, Object[] paramValues, Object returnValue)
        {
            return null;
        }

        //-------------------------------------------------------------------------------

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, SnapshotExitCall exitCallDetail)
        {
            // Takes the snapshot detail from the current resolver, so it depends on being called
            // before MethodEnd clears the field.
            ADOUtils.AddConnectionOpenBackendCallDetailsForSnapshot(_resolver, exitCallDetail);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.ADODOTNET;
        }

        //------------------------------------------------------------------------------------------------------

        public void Cleanup()
        {
            // Cached-interceptor cleanup drops the resolver, just as MethodEnd does.
            _resolver = null;
        }

        //------------------------------------------------------------------------------------------------------

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ADOdotNETConnectionInterceptor");

        /// <summary>
        /// Holds the resolver from MethodBegin until MethodEnd or Cleanup.
        /// </summary>
        private AlviRel.Agent.Interceptors.BackendResolvers.AADOdotNETBackendResolver _resolver;

        /// <summary>
        /// Returned by getName.
        /// </summary>
        public const String Name = "ADO.NET Connection";

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.ADOdotNETConnectionInterceptor);
        }
        public override string getName()
        {
            return Name;
        }
        public override string getDescription()
        {
            return "ADO.NET Connection Interceptor";
        }

        public bool IsExit
        {
            get
            {
                // Marks this interceptor as an exit point.
                return true;
            }
        }
    }
}
