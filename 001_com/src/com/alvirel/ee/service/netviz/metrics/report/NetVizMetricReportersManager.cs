/*
 * Owns one NetVizMetricReporter and ties its lifecycle to the metric aggregator. start enables the
 * reporter and then registers it as an aggregator observer; stop disables it and then unregisters
 * it. The reporter is built once in the constructor, so its property-driven flags stay fixed for
 * the life of this manager.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.service.netviz.metrics.report {

	public class NetVizMetricReportersManager : INetVizServiceLifeCycleListener
	{

		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizMetricReportersManager");

		private readonly INetVizCollectorService netVizService;

		private readonly NetVizMetricReporter metricReporter;
		private readonly IMetricGenerationService metricGenerationService;

		public NetVizMetricReportersManager(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties)
		{
			this.netVizService = netVizService;
			this.metricReporter = new NetVizMetricReporter(netVizService, serviceProperties);
			metricGenerationService = this.netVizService.getTxMonitor().getMetricService().getMetricService();
			log.Info("NetViz: initialized metrics reporter manager");
		}

		public virtual void stop()
		{
			this.metricReporter.stop();
			metricGenerationService.removeObserverForMetricAggregator(metricReporter);
			log.Info("NetViz: stopped metrics reporters manager");
		}

		public virtual void start(ADMap<string, string> serviceProperties)
		{
			// The reporter lists are filled before registration, so the first aggregator notice
			// finds them ready.
			this.metricReporter.start();
			metricGenerationService.addObserverForMetricAggregator(metricReporter);
			log.Info("NetViz: started metric reporters manager");
		}

		/// <summary>
		/// start does not read serviceProperties, so a restart keeps the flags read at
		/// construction.
		/// </summary>
		public virtual void restart(ADMap<string, string> serviceProperties)
		{
			stop();
			start(serviceProperties);
		}
		public virtual NetVizMetricReporter getMetricReporter()
		{
			return metricReporter;
		}
	}
}
