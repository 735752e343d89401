/*
 * Declares per-minute threshold calculation for business transactions and the comparison of a
 * measured time against those thresholds, each comparison returning a ThresholdCompareResult.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IBTThresholdCalculator
	{

		BTCurrentMinuteThresholds getCurrentMinuteThreshold(AgentBusinessTransaction businessTransaction);

		ThresholdCompareResult evaluateThreshold(AgentBusinessTransaction transaction, int timeTaken);

		void run();

		string getSummaryMessageForEvaluationType(RequestThreshold threshold);

		/// <summary>
		/// Calculated thresholds are keyed by a nullable long rather than by
		/// AgentBusinessTransaction.
		/// </summary>
		ADConcurrentHashMap<long?, BTCurrentMinuteThresholds> getCalculatedThresholds();

		void calculateThresholds(AgentBusinessTransaction bt);

		/// <summary>
		/// Unlike the other two evaluate methods, this one takes a bare id instead of an
		/// AgentBusinessTransaction; timeTaken is an int in all three.
		/// </summary>
		ThresholdCompareResult evaluateEUMThreshold(long btId, int timeTaken);

		ThresholdCompareResult evaluateETELatencyThreshold(AgentBusinessTransaction transaction, int timeTaken);
	}
}
