/*
 * Publishes each network event in a collection to the agent's metric and event publisher with the
 * event type fixed to NETWORK. The constructor looks the publisher up once, and every later report
 * call reuses it.
 */
namespace com.alvirel.ee.service.netviz.metrics.report.events
{
	using AlviRel.Log;
	using com.alvirel.ee.service.netviz.dto.metrics;
	using com.alvirel.ee.service.netviz.logging;
	using com.alvirel.ee.service.netviz.service;
	using com.alvirel.netviz.api.dto.metadata;
	using System.Collections.Generic;
	using netvizagent.api.configuration.NetVizAgentCommunication;
	using Events = com.alvirel.ee.service.netviz.dto.metrics.Events;

	public class NetVizEventReporter : INetVizEventReporter
	{
		private static readonly ILogger logger = new LazyLogger(LogUtils.LOG_CONTEXT + typeof(NetVizEventReporter));

		protected internal readonly INetVizCollectorService netVizService;

		protected internal readonly com.alvirel.apm.appagent.api.IMetricAndEventReporter metricAndEventReporter;

		public NetVizEventReporter(INetVizCollectorService netVizService)
		{
			this.netVizService = netVizService;
			// Each getter in this chain is dereferenced, so a null anywhere along it throws during
			// construction.
			metricAndEventReporter = netVizService.getAgentServiceContext().getKernel().getLifeCycleManager().getMetricAndEventPublisher();
		}

		public virtual void report(ICollection<Events> eventsList)
		{
			// Events are published one at a time in enumeration order. An empty collection
			// publishes nothing.
			foreach (Events @event in eventsList)
			{
				reportNetVizEvent(@event);
			}
		}

		private void reportNetVizEvent(Events @event)
		{
			// Description, severity and details are passed through unchanged.
			metricAndEventReporter.publishEvent(@event.getEventDescription(), @event.getEventSeverity(), com.alvirel.ee.controller.api.constants.EventType.NETWORK.ToString(), @event.getEventDetails());
			// The guard avoids building the interpolated string when debug logging is off.
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Reporting Network event {{eventDescription={@event.getEventDescription()}, eventDetails={@event.getEventDetails()}}}");
			}
		}
	}

}
