/*
 * Hub over the running services. It provides a name-keyed map of those services, event and metric
 * publishers for agent and SDK callers, and bulk hot disable and enable, plus an Observer hook
 * named for enable and disable changes.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface ILifeCycleManager
    {
        ADMap<string, Service> getRunningServices();

        IEventHandler getEventHandler();

        com.alvirel.apm.appagent.api.IMetricAndEventReporter getMetricAndEventPublisher();

        com.alvirel.agent.api.MetricPublisher getSdkMetricPublisher();

        com.alvirel.agent.api.EventPublisher getSdkEventPublisher();

        void hotDisableServices();

        void hotEnableServices();

        com.alvirel.apm.appagent.api.IEndUserMonitoringDelegate getEndUserMonitoringDelegate();

        void registerEnableDisableListeners(Observer newObserver);
    }
}
