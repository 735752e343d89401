/*
 * Mutable pairing of a metric identifier and its value. toDTO turns it into the controller's
 * RawMetricData by converting the identifier and passing the value object on.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{

	/// <summary>
	/// Represents some performance data of an agent node. It is composed of an AgentRawMetricIdentifier and a RawMetricValue.
	/// </summary>
	public class AgentRawMetricData
	{

		private AgentRawMetricIdentifier metricIdentifier;

		private RawMetricValue metricValue;

		/// <summary>
		/// Shared zero-length array, usable wherever an empty result is needed without allocating a
		/// new one.
		/// </summary>
		public static readonly AgentRawMetricData[] EMPTY_ARRAY = { };

		public AgentRawMetricData()
		{
		}

		public virtual AgentRawMetricIdentifier getMetricIdentifier()
		{
			return metricIdentifier;
		}

		public virtual RawMetricValue getMetricValue()
		{
			return metricValue;
		}

		public virtual void setMetricIdentifier(AgentRawMetricIdentifier metricIdentifier)
		{
			this.metricIdentifier = metricIdentifier;
		}

		public virtual void setMetricValue(RawMetricValue metricValue)
		{
			this.metricValue = metricValue;
		}

		public virtual RawMetricData toDTO()
		{
			RawMetricData dto = new RawMetricData();
			// A null identifier makes this throw NullReferenceException; a null value is passed on
			// as null.
			dto.setMetricIdentifier(metricIdentifier.toDTO());
			dto.setMetricValue(metricValue);
			return dto;
		}

		public override string ToString()
		{
			return "AgentRawMetricData{" + "metricIdentifier=" + (metricIdentifier == null ? null : metricIdentifier.ToString()) + ", metricValue=" + (metricValue == null ? null : metricValue.ToString()) + '}';
		}

	}

}
