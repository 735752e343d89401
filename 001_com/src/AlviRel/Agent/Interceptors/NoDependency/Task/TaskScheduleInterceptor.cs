/*
 * Captures the transaction identification context when a task is queued to the thread pool,
 * treating the first call argument as the forked job. TrackThreadExecution stores the context in
 * the task's AlviRelState, where TaskExecuteInterceptor reads it when the task runs. For other
 * objects it falls back to TrackDownStreamTxIdCtx.
 */
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.NoDependency.Task
{
    internal class TaskScheduleInterceptor : ADotNetForkingThreadInstanceTrackerInterceptor
    {
        public const string Name = "Task ScheduleOnThreadPool";

        protected override object getForkedJobInstance(MethodExecutionEnv env)
        {
            return env.ParameterValues[0];
        }

        private static string _name;
        
        protected override string getTechniqueName()
        {
            // Built on the first call and cached in a static field shared by all instances, so a
            // component name changed later is not picked up.
            return _name ?? (_name = "scheduled task@" + TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentName());
        }

        public override string InterceptorName => Name;

        protected override bool TrackThreadExecution(object identifyingObject, TransactionIdentificationContext downStreamTxIdCtx)
        {
            TaskReflector reflector = TaskReflector.getInstance();
            if (reflector.IsTask(identifyingObject) && reflector.HasAlviRelStateField())
            {
                // Creates the state holder if the task has none yet, and returns true to report
                // the context as tracked.
                reflector.GetOrCreateAlviRelState(identifyingObject).ThreadCorrelationTxIdCtx = downStreamTxIdCtx;
                return true;
            }
            else
            {
                return TrackDownStreamTxIdCtx(identifyingObject, downStreamTxIdCtx);
            }
        }
    }
}
