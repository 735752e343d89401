/*
 * A MetricDataHolder built without a BT holder and in millisecond mode. setupDataHolders supplies
 * a component holder and a BT holder later, and flushing reports the same totals to both.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	public class TurboMetricDataHolder : MetricDataHolder
	{
		public TurboMetricDataHolder() : base(null, false)
		{
		}

		public override void flushMetrics()
		{
			// Null holders are skipped, so flushing before setup reports nothing.
			flushMetrics(backendPerfHolder);
            flushMetrics(turboBtPerfHolder);
        }

		public virtual bool isPerfCounterSet()
		{
			// Only the BT holder is checked; the component holder may still be null.
			return !(turboBtPerfHolder == null);
		}

		public virtual void setupDataHolders(GeneralPerformanceDataHolder componentDataHolder, GeneralPerformanceDataHolder btPerfDatafHolder)
		{
			this.backendPerfHolder = componentDataHolder;
			this.turboBtPerfHolder = btPerfDatafHolder;
		}
	}

}
