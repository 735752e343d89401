/*
 * Default limits for managed monitors: periodic tasks every 60 s, continuous checks every 30 s,
 * and at most 450 metrics.
 */
namespace com.alvirel.ee.agent.systemagent.components.monitormanager.@managed
{
    public class ManagedMonitorDelegateConstants
    {
        public const int DEFAULT_PERIODIC_TASK_EXECUTION_FREQUENCY_IN_SECONDS = 60;

        public const int DEFAULT_CONTINOUS_TASK_MONITORING_FREQUENCY_IN_SECONDS = 30;

        public const int DEFAULT_MAX_METRICS_ALLOWED = 450;
    }
}
