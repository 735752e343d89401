/*
 * Hooks an Azure Functions trigger method as a POCO transaction entry point for the shared
 * entry-point base class. MethodBegin hands the call's target, type, method name, arguments and
 * transformation id to the base begin logic. MethodEnd does not end the transaction itself; when
 * begin produced a state, it registers this object with the task-end helper, which later calls
 * EndTransaction to run the base end logic. The base class calls the protected overrides to build
 * the match payload, pick an acceptor and name snapshots.
 */
using AlviRel.Agent.Interceptors.AzureFunctions;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;

namespace AlviRel.Agent.Interceptors
{
    internal class AzureFunctionsGenericTriggerInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ITaskEndInterceptor
    {
        public const string Name = "AzureFunctions Generic Trigger";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureFunctionsGenericTriggerInterceptor");

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "AzureFunctions Generic Trigger Interceptor";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureFunctionsGenericTriggerInterceptor);
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null state means begin started nothing to end, so no task-end handling is
            // registered.
            if (state == null)
            {
                return;
            }

            NoDependency.Task.TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.POCO;
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Reuses the payload instance cached on the business-transaction context and
            // re-initializes it with this call's values instead of allocating a new one.
            return ((BasicMatchPointPayload)btContext.getCachedPayloadInstance(typeof(BasicMatchPointPayload))).init(invokedObject, className, methodName, paramValues);
        }

        protected internal override ITransactionAcceptor getTransactionAcceptor()
        {
            return new AzureFunctionsTransactionAcceptor(TransactionMonitoringService.getTransactionMonitor());
        }

        protected internal override bool isTransactionDetectionEnabled()
        {
            return true;
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            var snapshotService = TransactionMonitoringService.getTransactionMonitor().getSnapshotService();
            // A display name is registered only once per class: for class Foo the snapshot name
            // becomes "Azure Function - Foo", and later calls for Foo return here.
            if (snapshotService.hasMappingForClassName(className))
            {
                return;
            }

            snapshotService.addClassMapping(className, CallType.POCO, "Azure Function - "+ className);
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // The exception is cast from the environment value, so a call that did not throw
            // passes null through to the base end logic.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }
    }
}
