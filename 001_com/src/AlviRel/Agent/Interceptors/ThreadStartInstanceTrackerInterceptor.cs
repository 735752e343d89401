/*
 * Marks the intercepted instance, env.This, as the forked job to track, so a transaction can be
 * followed across the thread start. The technique name is "Thread.Start Correlation@" followed by
 * the component name from the config channel. It is built once and cached in a static field.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors
{
    class ThreadStartInstanceTrackerInterceptor : ADotNetForkingThreadInstanceTrackerInterceptor
    {
        private const string _name = "Forking Thread Start Instance Tracker";

        private const string THREAD_START_CORRELATION = "Thread.Start Correlation";
        private static string invokedServiceName = null;

        public override string InterceptorName
        {
            get
            {
                return _name;
            }
        }

        public static string Name
        {
            get
            {
                return _name;
            }
        }

        protected override object getForkedJobInstance(MethodExecutionEnv env)
        {
            return env.This;
        }

        protected override string getTechniqueName()
        {
            // Built on first request and then kept for the process lifetime; e.g. component
            // OrderService gives "Thread.Start Correlation@OrderService". Threads racing here may
            // each build it, producing the same string.
            if (invokedServiceName == null)
            {
                invokedServiceName = THREAD_START_CORRELATION + "@" + TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentName();

            }
            return invokedServiceName;
        }

    }
}
