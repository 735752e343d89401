/*
 * Contract for reporting named long metrics, publishing events with string detail maps, and
 * attaching snapshot data. The average, sum and observed shorthands take only a name and a value.
 * The reportMetric overloads pass aggregation, time rollup and cluster rollup as strings, and the
 * longer overload also takes a count, a minimum and a maximum, so a sample that is already
 * aggregated can be sent.
 */
using System;
namespace com.alvirel.apm.appagent.api
{
	public interface IMetricAndEventReporter
	{

	  void reportAverageMetric(String metricName, long metricValue);
	  void reportSumMetric(String metricName, long metricValue);
	  void reportObservedMetric(String metricName, long metricValue);
	  void reportMetric(String metricName, long metricValue, String aggregationType, String timeRollupType, String clusterRollupType);
	  void reportMetric(String metricName, long metricValue, long count, long minValue, long maxValue, String aggregationType, String timeRollupType, String clusterRollupType);

	  void publishErrorEvent(String summaryMessage, com.alvirel.ee.util.csspecific.collections.ADMap<String, String> details, bool critical);
	  void publishErrorEvent(String summaryMessage, com.alvirel.ee.util.csspecific.collections.ADMap<String, String> details, String subType, bool critical);

	  void publishInfoEvent(String summaryMessage, com.alvirel.ee.util.csspecific.collections.ADMap<String, String> details);
	  void publishInfoEvent(String summaryMessage, com.alvirel.ee.util.csspecific.collections.ADMap<String, String> details, String subType);

	  void publishEvent(String eventSummary, String severity, String eventType, com.alvirel.ee.util.csspecific.collections.ADMap<String, String> details);

	  /// <summary>
	  /// The DataScope set lets a single key go to snapshots, to analytics, or to both.
	  /// </summary>
	  bool addSnapshotData(String key, Object value, com.alvirel.ee.util.csspecific.collections.ADHashSet<com.alvirel.apm.appagent.api.DataScope> dataScopes);
	}
}
