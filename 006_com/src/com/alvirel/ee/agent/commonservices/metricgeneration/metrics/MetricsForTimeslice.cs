/*
 * Mutable pair of a time slice's start time and the RawMetrics collected for it, with plain
 * getters and setters and no checks on either value.
 */
namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics
{

	/// <summary>
	/// Represents a set of metrics that belong to a specific time slice.
	/// </summary>
	public class MetricsForTimeslice
	{

		/// <summary>
		/// Stored exactly as passed; neither the constructor nor the setter checks its kind or
		/// range.
		/// </summary>
		private System.DateTime timesliceStartTimestamp;
		private RawMetrics metrics;

		public MetricsForTimeslice(System.DateTime timesliceStartTimestamp, RawMetrics metrics)
		{
			this.timesliceStartTimestamp = timesliceStartTimestamp;
			this.metrics = metrics;
		}

		public virtual System.DateTime getTimesliceStartTimestamp()
		{
			return timesliceStartTimestamp;
		}

		public virtual void setTimesliceStartTimestamp(System.DateTime timesliceStartTimestamp)
		{
			this.timesliceStartTimestamp = timesliceStartTimestamp;
		}

		public virtual RawMetrics getMetrics()
		{
			return this.metrics;
		}

		public virtual void setMetrics(RawMetrics metrics)
		{
			this.metrics = metrics;
		}

	}

}
