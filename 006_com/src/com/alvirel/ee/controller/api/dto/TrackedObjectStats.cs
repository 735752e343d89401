/*
 * Holds statistics about instances of a tracked object on top of AApplicationDiagnosticDataStats:
 * the current instance count as a plain int, the average count and size as PerformanceValue
 * objects, and the count trend as MetricData.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using PerformanceValue = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.PerformanceValue;

	internal class TrackedObjectStats:AApplicationDiagnosticDataStats
	{
		public const string TYPE_KEY = "TYPE";
		public const string TYPE_APPLICATION = "APPLICATION";
		public const string TYPE_SYSTEM = "SYSTEM";
		public const string TYPE_CUSTOM = "CUSTOM";

		private int currentInstanceCount;
		/// <summary>
		/// The three reference fields start null and are set only through their setters, so a
		/// getter may return null until then.
		/// </summary>
		private PerformanceValue averageNumberOfInstances;
		private MetricData instanceCountTrend;
		private PerformanceValue size;

		public virtual int getCurrentInstanceCount()
		{
			return currentInstanceCount;
		}

		public virtual void setCurrentInstanceCount(int currentInstanceCount)
		{
			this.currentInstanceCount = currentInstanceCount;
		}

		public virtual PerformanceValue getAverageNumberOfInstances()
		{
			return averageNumberOfInstances;
		}

		public virtual void setAverageNumberOfInstances(PerformanceValue averageNumberOfInstances)
		{
			this.averageNumberOfInstances = averageNumberOfInstances;
		}

		public virtual MetricData getInstanceCountTrend()
		{
			return instanceCountTrend;
		}

		public virtual void setInstanceCountTrend(MetricData instanceCountTrend)
		{
			this.instanceCountTrend = instanceCountTrend;
		}

		public virtual PerformanceValue getSize()
		{
			return size;
		}

		public virtual void setSize(PerformanceValue size)
		{
			this.size = size;
		}
	}
}
