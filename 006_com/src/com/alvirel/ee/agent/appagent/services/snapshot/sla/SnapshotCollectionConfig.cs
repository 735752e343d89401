namespace com.alvirel.ee.agent.appagent.services.snapshot.sla
{
	/// <summary>
	/// Snapshot collection settings for one business transaction and rule. Only the collection cap,
	/// duration and percentage thresholds come through the constructor; the rest default to false
	/// or zero until set.
	/// </summary>
	public class SnapshotCollectionConfig
	{
		/// <summary>
		/// Used when no quiet time has been set, because zero stands for unset.
		/// </summary>
		public const int DEFAULT_QUIET_TIME_SLA_COLLECTION_MINS = 30;

		/// <summary>
		/// For a BT that has checkpoint for an associated rule, the maximum number of call-graphs can be captured
		/// </summary>
		private int bizTxMaxCollections;

		/// <summary>
		/// The duration over which the collections are captured.
		/// </summary>
		private int collectionDurationInMinutes;

		private bool onCritical;

		private bool onWarning;

		/// <summary>
		/// Set by the constructor and changeable afterwards, unlike the collection cap and
		/// duration, which have no setters.
		/// </summary>
		private int slowVolumePercentageThreshold;

		private int errorVolumePercentageThrehold;

		private bool outliersOnly;

		/// <summary>
		/// Left at zero unless set; this class gives no default for either attempt limit.
		/// </summary>
		private int maxAttemptsPerMin;
		private int maxAttemptsForOutlierDurations;
		private int quietTimeInMins;

		public SnapshotCollectionConfig(int maxCollections, int durationInMins, int slowVolumePercentageThreshold, int errorVolumePercentageThrehold)
		{
			bizTxMaxCollections = maxCollections;
			collectionDurationInMinutes = durationInMins;
			this.slowVolumePercentageThreshold = slowVolumePercentageThreshold;
			this.errorVolumePercentageThrehold = errorVolumePercentageThrehold;
		}

		/// <summary>
		/// @return the maxCollections that a bt can collect per node per bt per rule config in last N minutes </summary>
		public virtual int getMaxCollections()
		{
			return bizTxMaxCollections;
		}

		/// <summary>
		/// @return the duration over which the collections will be captured. </summary>
		public virtual int getDurationInMins()
		{
			return collectionDurationInMinutes;
		}

		/// <summary>
		/// @return whether or not sla critical </summary>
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

		/// <summary>
		/// @return the slowVolumePercentageThreshold </summary>
		public virtual int getSlowVolumePercentageThreshold()
		{
			return slowVolumePercentageThreshold;
		}

		public virtual void setSlowVolumePercentageThreshold(int slowVolumePercentageThreshold)
		{
			this.slowVolumePercentageThreshold = slowVolumePercentageThreshold;
		}

		/// <summary>
		/// @return the errorVolumePercentageThrehold </summary>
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
			return outliersOnly;
		}

		public virtual void setCollectOutliersOnly(bool collectOutliersOnly)
		{
			this.outliersOnly = collectOutliersOnly;
		}

		/// <returns> the maxAttemptsPerMin </returns>
		public virtual int getMaxAttemptsPerMin()
		{
			return maxAttemptsPerMin;
		}

		public virtual void setMaxAttemptsPerMin(int maxAttemptsPerMin)
		{
			this.maxAttemptsPerMin = maxAttemptsPerMin;
		}

		/// <returns> the maxAttemptsForOutlierDurations </returns>
		public virtual int getMaxAttemptsPerMinForOutliers()
		{
			return maxAttemptsForOutlierDurations;
		}

		public virtual void setMaxAttemptsPerMinForOutliers(int maxAttemptsPerMinForOutliers)
		{
			this.maxAttemptsForOutlierDurations = maxAttemptsPerMinForOutliers;
		}

		public virtual int getQuietTimeInMins()
		{
			// Zero falls back to the default of 30 minutes, so a quiet time of zero cannot be
			// configured; a negative value is returned as it is.
			return quietTimeInMins == 0 ? DEFAULT_QUIET_TIME_SLA_COLLECTION_MINS : quietTimeInMins;
		}

		public virtual void setQuietTimeInMins(int quietTimeInMins)
		{
			this.quietTimeInMins = quietTimeInMins;
		}
	}
}
