/*
 * Extends MetricDataHolder so that one set of accumulated counters is flushed into two performance
 * holders, a component holder and a business-transaction holder. Both are attached later through
 * setupDataHolders.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{

	public class TurboMetricDataHolder : MetricDataHolder
	{
		private GeneralPerformanceDataHolder componentDataHolder;
		private GeneralPerformanceDataHolder btPerfDatafHolder;

		/// <summary>
		/// Passes a null holder and millisecond mode to the base, so the base holder is never
		/// flushed; only the two holders set later receive data.
		/// </summary>
		public TurboMetricDataHolder() : base(null, false)
		{
		}

		public override void flushMetrics()
		{
			// The component holder is flushed first and the transaction holder second, each
			// receiving the same totals; a holder still null is skipped by the base null check.
			flushMetrics(componentDataHolder);
			flushMetrics(btPerfDatafHolder);
		}

		public virtual bool isPerfCounterSet()
		{
			// Checks only the transaction holder, so a context with just a component holder
			// reports false.
			return btPerfDatafHolder != null;
		}

		public virtual void setupDataHolders(GeneralPerformanceDataHolder componentDataHolder, GeneralPerformanceDataHolder btPerfDatafHolder)
		{
			this.componentDataHolder = componentDataHolder;
			this.btPerfDatafHolder = btPerfDatafHolder;
		}
	}

}
