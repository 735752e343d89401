/*
 * Instruments custom entry points on plain classes as business transactions by forwarding method
 * begin and end to the base entry point interceptor's onMethodBegin and onMethodEnd, always with
 * transformation id -1. When the intercepted method returns an IAsyncResult such as a Task, ending
 * is not done on return: the interceptor registers itself, as an ITaskEndInterceptor, with the
 * task end helper together with the begin state and environment. Otherwise MethodEnd ends the
 * transaction at once through EndTransaction. Snapshot display names are registered once per class
 * name.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

using System;

namespace AlviRel.Agent.Interceptors
{
    public class POCOInterceptor : APOJOEntryPointInterceptor, IInterceptor, ITaskEndInterceptor
    {
        public const string Name = "POCO";

        public override string getName() { return Name; }
        public override string getDescription() { return "POCO Interceptor"; }

        public override string getEntryPointType() { return TransactionEntryPointTypeString.POCO; }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Task implements IAsyncResult, so methods returning a Task take this branch; a null
            // return value fails the is-test and ends immediately.
            if (env.Returnvalue is IAsyncResult)
            {
                Interceptors.NoDependency.Task.TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
            }
            else
            {
                EndTransaction(state, env, null);
            }
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // The exception and the return value are both read from env, so the values captured
            // when the method returned are the ones reported.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, -1);
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload payload)
        {
            // Class entry points exist at the class level, so creating these mappings once per entry point is
            // sufficient.
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
            {
                return;
            }

            // The display name is the class name prefixed with "Custom Entry Point - ", e.g. class
            // Orders.Worker maps to "Custom Entry Point - Orders.Worker".
            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.POCO, "Custom Entry Point - " + className);
        }

        public override int getInterceptorId()
        {
            return -1;
        }

    }
}
