namespace com.alvirel.ee.agent.appagent.services.snapshot.sla
{
	/// <summary>
	/// Holds the limits that SLAData compares against; a value is exceeded only when the measured
	/// value is strictly greater.
	/// </summary>
	public class SLAThreshold
	{
		/// <summary>
		/// Compared with the truncated average response time per request.
		/// </summary>
		private int responseTimeThreshold;

		/// <summary>
		/// Compared with the raw error count of a window, not a rate.
		/// </summary>
		private int errorThreshold;

		/// <summary>
		/// SLAThreshold constructor. Should not be instantiated directly, instances should be
		/// obtained from the factory service object
		/// </summary>
		/// <param name="responseTimeThreshold"> </param>
		/// <param name="errorThreshold"> </param>
		public SLAThreshold(int responseTimeThreshold, int errorThreshold)
		{
			this.responseTimeThreshold = responseTimeThreshold;
			this.errorThreshold = errorThreshold;
		}

		/// <summary>
		/// The response time threshold.
		/// </summary>
		/// <returns> the responseTimeThreshold </returns>
		public virtual int getResponseTimeThreshold()
		{
			return responseTimeThreshold;
		}

		/// <summary>
		/// The error threshold.
		/// </summary>
		/// <returns> the errorThreshold </returns>
		public virtual int getErrorThreshold()
		{
			return errorThreshold;
		}
	}
}
