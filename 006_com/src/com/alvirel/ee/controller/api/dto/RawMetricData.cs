using System;

namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// This class is the basic building block of raw metrics that will be sent to the
	/// Controller for aggregation.  It consists of:
	/// 1) The metric identifier
	/// 2) The value of the raw metric
	/// </summary>
	[Serializable]
	public class RawMetricData : RalbevelSerializable
	{
		private const long serialVersionUID = 1L;

		private RawMetricIdentifier metricIdentifier;
		private RawMetricValue metricValue;

		public RawMetricData()
		{
		}

		public RawMetricData(RawMetricIdentifier metricIdentifier, RawMetricValue metricValue)
		{
			this.metricIdentifier = metricIdentifier;
			this.metricValue = metricValue;
		}

		public virtual RawMetricIdentifier getMetricIdentifier()
		{
			return metricIdentifier;
		}

		public virtual RawMetricValue getMetricValue()
		{
			return metricValue;
		}

		public virtual void setMetricIdentifier(RawMetricIdentifier metricIdentifier)
		{
			this.metricIdentifier = metricIdentifier;
		}

		public virtual void setMetricValue(RawMetricValue metricValue)
		{
			this.metricValue = metricValue;
		}

		public override string ToString()
		{
			return print();
		}

		/// <summary>
		/// Both identifier and value must be set; a null for either throws here and in ToString.
		/// </summary>
		public virtual string print()
		{
			return "metric " + metricIdentifier.print() + ", " + metricValue.print();
		}
	}
}
