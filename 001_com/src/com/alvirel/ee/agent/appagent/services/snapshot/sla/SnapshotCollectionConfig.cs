/*
 * Holds the limits for one diagnostic snapshot collection. The constructor fixes the total
 * collection count, the duration and the slow and error volume percentages; the other flags and
 * per-minute limits stay false or zero until their setters run.
 * DiagnosticSessionHolder.startDiagnosticSession reads the count, the duration, the per-minute
 * limits and the outlier flag from it to set up a DiagnosticRequestCaptureSession.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.sla
{
	public class SnapshotCollectionConfig
	{
		/// <summary>
		/// Fallback that getQuietTimeInMins returns while the stored quiet time is zero.
		/// </summary>
		public const int DEFAULT_QUIET_TIME_SLA_COLLECTION_MINS = 30;

		/// <summary>
		/// Becomes the session's total captures needed. A value of 0 means the session can take no
		/// snapshot, because a count of 0 already meets a limit of 0.
		/// </summary>
		private int maxCollections;
		/// <summary>
		/// In minutes; startDiagnosticSession multiplies it by 60 * 1000, so 5 becomes 300000
		/// milliseconds.
		/// </summary>
		private int durationInMins;
		private bool onCritical;
		private bool onWarning;
		private int quietTimeInMins;
		/// <summary>
		/// Copied into the session as its per-minute collection limit; if left at 0,
		/// isSnapshotNeeded refuses every snapshot.
		/// </summary>
		private int maxAttemptsPerMin;
		/// <summary>
		/// Copied into the session as its per-minute outlier attempt limit, where 0 turns that
		/// check off.
		/// </summary>
		private int maxAttemptsPerMinForOutliers;
		private bool collectOutliersOnlyFlag;
		private int slowVolumePercentageThreshold;
		private int errorVolumePercentageThrehold;

        public SnapshotCollectionConfig(int maxCollections, int durationInMins, int slowVolumePercentageThreshold, int errorVolumePercentageThrehold)
        {
            this.maxCollections = maxCollections;
            this.durationInMins = durationInMins;
            this.slowVolumePercentageThreshold = slowVolumePercentageThreshold;
            this.errorVolumePercentageThrehold = errorVolumePercentageThrehold;
        }

        public virtual int getMaxCollections()
        {
            return maxCollections;
        }


        public virtual int getDurationInMins()
        {
            return durationInMins;
        }

        public virtual bool isOnCritical()
        {
            return onCritical;
        }

        public virtual void setOnCritical(bool onCritical)
        {
            this.onCritical = onCritical;
        }

        public virtual bool isOnWarning()
        {
            return onWarning;
        }

        public virtual void setOnWarning(bool onWarning)
        {
            this.onWarning = onWarning;
        }

        public virtual int getSlowVolumePercentageThreshold()
        {
            return slowVolumePercentageThreshold;
        }

        public virtual void setSlowVolumePercentageThreshold(int slowVolumePercentageThreshold)
        {
            this.slowVolumePercentageThreshold = slowVolumePercentageThreshold;
        }

        public virtual int getErrorVolumePercentageThrehold()
        {
            return errorVolumePercentageThrehold;
        }

        public virtual void setErrorVolumePercentageThrehold(int errorVolumePercentageThrehold)
        {
            this.errorVolumePercentageThrehold = errorVolumePercentageThrehold;
        }

        public virtual bool collectOutliersOnly()
        {
            return collectOutliersOnlyFlag;
        }

        public virtual void setCollectOutliersOnly(bool collectOutliersOnly)
        {
            this.collectOutliersOnlyFlag = collectOutliersOnly;
        }

        public virtual int getMaxAttemptsPerMin()
        {
            return maxAttemptsPerMin;
        }

        public virtual void setMaxAttemptsPerMin(int maxAttemptsPerMin)
        {
            this.maxAttemptsPerMin = maxAttemptsPerMin;
        }

        public virtual int getMaxAttemptsPerMinForOutliers()
        {
            return maxAttemptsPerMinForOutliers;
        }

        public virtual void setMaxAttemptsPerMinForOutliers(int maxAttemptsPerMinForOutliers)
        {
            this.maxAttemptsPerMinForOutliers = maxAttemptsPerMinForOutliers;
        }

        /// <summary>
        /// Only exactly zero is replaced by the 30-minute default. An unset value or
        /// setQuietTimeInMins(0) both yield 30, while 10 yields 10 and a negative value comes back
        /// unchanged.
        /// </summary>
        public virtual int getQuietTimeInMins()
        {
            if (quietTimeInMins == 0)
            {
                return DEFAULT_QUIET_TIME_SLA_COLLECTION_MINS;
            }
            return quietTimeInMins;
        }

        public virtual void setQuietTimeInMins(int quietTimeInMins)
        {
            this.quietTimeInMins = quietTimeInMins;
        }
    }
}
