/*
 * Hooks task scheduling for the async promise announcement base class. It supplies the first
 * argument of the intercepted method as the promise, along with the transaction monitor, the
 * segment manager and the async correlation ADD repository.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Log;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    // internal void Schedule(Task task)
    internal sealed class TaskScheduleInterceptor :
        AsyncPromiseAnnouncementInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.async.TaskScheduleInterceptor");
        public const string Name = "Task Schedule";

        /// <summary>
        /// The services are read once, when the interceptor is constructed, and passed to the base.
        /// </summary>
        public TaskScheduleInterceptor()
            : base(Log, TransactionMonitor, SegmentManager, AsyncCorrelationADDRepository) { }

        private static TransactionMonitor TransactionMonitor
        {
            get { return com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor(); }
        }
        private static ISegmentManager SegmentManager
        {
            get { return TransactionMonitor.getSegmentManager(); }
        }
        private static AsyncCorrelationADDRepository AsyncCorrelationADDRepository
        {
            get { return TransactionMonitor.getAsyncCorrelationADDRepository(); }
        }

        public override string getName()
        {
            return Name;
        }

        public override object GetAsyncPromise(MethodExecutionEnv env)
        {
            // Index 0 is the task being scheduled; a call with no arguments would throw here.
            return env.ParameterValues[0];
        }
    }
}
