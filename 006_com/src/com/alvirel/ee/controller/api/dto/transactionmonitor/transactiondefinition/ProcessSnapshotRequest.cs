namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{

	/// <summary>
	/// This request contains all the necessary fields to initiate a process snapshot capture.
	/// </summary>
	internal class ProcessSnapshotRequest
	{
		/// <summary>
		/// Maximum time to capture is 60 seconds
		/// </summary>
		public const int MAX_CAPTURE_TIME_IN_SECONDS = 60;

		/// <summary>
		/// Minimum duration that we should capture data for is 1 second
		/// </summary>
		public const int MIN_CAPTURE_TIME_IN_SECONDS = 1;

		/// <summary>
		/// Amount of time in seconds to capture the data for
		/// </summary>
		private int captureTimeInSeconds;

		/// <summary>
		/// Array of node id's to execute the snapshot capture operation upon.
		/// </summary>
		private long[] nodeIds;

		public virtual int getCaptureTimeInSeconds()
		{
			return captureTimeInSeconds;
		}

		/// <summary>
		/// The value is stored as given, with no clamping to the minimum and maximum constants.
		/// </summary>
		public virtual void setCaptureTimeInSeconds(int captureTimeInSeconds)
		{
			this.captureTimeInSeconds = captureTimeInSeconds;
		}

		public virtual long[] getNodeIds()
		{
			return nodeIds;
		}

		public virtual void setNodeIds(long[] nodeIds)
		{
			this.nodeIds = nodeIds;
		}
	}

}
