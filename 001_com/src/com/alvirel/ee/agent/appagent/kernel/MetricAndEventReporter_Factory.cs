/*
 * Builds MetricAndEventReporter objects from a metric handler and an event handler supplied by two
 * providers, and constructs a new reporter on each Get.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger.@internal;
    using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
    using com.alvirel.ee.agent.appagent.kernel.controller.events;
    using AlviRel.Common;

    public sealed class MetricAndEventReporter_Factory : Factory<MetricAndEventReporter>, IServiceProvider<MetricAndEventReporter>
    {
        /// <summary>
        /// This provider yields the concrete MetricHandler type, not the IMetricHandler interface,
        /// so the reporter is wired to that class directly.
        /// </summary>
        private readonly IServiceProvider<MetricHandler> metricHandlerProvider;
        private readonly IServiceProvider<EventHandler> eventHandlerProvider;
        public MetricAndEventReporter_Factory(IServiceProvider<MetricHandler> metricHandlerProvider, IServiceProvider<EventHandler> eventHandlerProvider)
        {
            this.metricHandlerProvider = metricHandlerProvider;
            this.eventHandlerProvider = eventHandlerProvider;
        }
        public MetricAndEventReporter Get()
        {
            // No null check is applied here. Whatever the providers return is passed straight to
            // the constructor, and each call yields a distinct reporter.
            return new MetricAndEventReporter(metricHandlerProvider.Get(), eventHandlerProvider.Get());
        }
        public static Factory<MetricAndEventReporter> create(IServiceProvider<MetricHandler> metricHandlerProvider, IServiceProvider<EventHandler> eventHandlerProvider)
        {
            return new MetricAndEventReporter_Factory(metricHandlerProvider, eventHandlerProvider);
        }
    }
}
