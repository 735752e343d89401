/*
 * Tracks one diagnostic snapshot session for a single business transaction. Atomic counters record
 * collections over the whole session and in the current minute, plus outlier checks in the current
 * minute. isSnapshotNeeded compares these against the limits the holder sets after construction
 * and against the session's age. When the session takes outliers only, checkIfEligible keeps a
 * request only if it had an error or was not below threshold, and otherwise rolls back one
 * collection. DiagnosticSessionHolder resets the per-minute counters on each evaluation pass and
 * drops the session once its total or duration is reached.
 */
using AgentAtomicInteger = com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl;
using LazyLogger = AlviRel.Log.LazyLogger;
using Logger = AlviRel.Log.ILogger;
using ClockUtilsHelper = com.alvirel.ee.util.clock.ClockUtilsHelper;
using SnapshotPolicy = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy;
using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;
using String = System.String;

namespace com.alvirel.ee.agent.appagent.services.snapshot.sla.session
{
	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using ISnapshotEligibility = com.alvirel.ee.agent.appagent.services.snapshot.policy.ISnapshotEligibility;
	
	public class DiagnosticRequestCaptureSession : ISnapshotEligibility
	{
        private static readonly Logger logger = new LazyLogger("com.alvirel.snapshot.DiagnosticRequestCaptureSession");

		//If a caller requests a max of 2 snaps per min then this BTs entire duration callers
		//have to adhere to that max snaps per min
		private IAgentAtomicInteger collectionsLastMinute = new AgentAtomicInteger();
		private SnapshotPolicy? snapshotPolicy;
		private AgentBusinessTransaction agentBT;
		/// <summary>
		/// Taken from agentBT at construction. setBtID changes only this copy, which Equals,
		/// GetHashCode and ToString use, while isOutlier still evaluates agentBT.
		/// </summary>
		private long btID;
		/// <summary>
		/// Clock value at construction. isSnapshotNeeded and the holder subtract it from the
		/// current time and compare the result with maxSessionDurationMillis.
		/// </summary>
		private long startTime;
		private String summaryMessage;
		/// <summary>
		/// Stays 0 until setTotalCapturesNeeded runs, and while it is 0 isSnapshotNeeded returns
		/// false.
		/// </summary>
		private int totalCapturesNeeded;
		/// <summary>
		/// With the default 0, any elapsed time is &gt;= 0, so the session counts as expired until
		/// a duration is set.
		/// </summary>
		private int maxSessionDurationMillis = 0;
		private int perMinuteCollectionLimit = 0;
		/// <summary>
		/// Zero turns off the per-minute outlier attempt check in isSnapshotNeeded.
		/// </summary>
		private int perMinuteMaxAttemptsForOutliers = 0;
		/// <summary>
		/// Counts kept collections over the whole session; unlike the per-minute counters, it is
		/// never reset.
		/// </summary>
		private IAgentAtomicInteger currentCollectionCount = new AgentAtomicInteger();
		private IAgentAtomicInteger attemptsForOutliersLastMinute = new AgentAtomicInteger();
		private bool captureOutliersOnlyFlag = false;
		private String diagnosticSessionId;

		public DiagnosticRequestCaptureSession(SnapshotPolicy? snapshotPolicy, AgentBusinessTransaction agentBT, bool outliersOnly, System.String diagnosticSessionId)
		{
			this.snapshotPolicy = snapshotPolicy;
			this.agentBT = agentBT;
			this.btID = agentBT.getId();
			this.captureOutliersOnlyFlag = outliersOnly;
			this.diagnosticSessionId = diagnosticSessionId;
			this.startTime = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();
		}

		public virtual SnapshotPolicy? getSnapshotPolicy()
		{
			return snapshotPolicy;
		}

		public virtual void setSnapshotPolicy(SnapshotPolicy? snapshotPolicy)
		{
			this.snapshotPolicy = snapshotPolicy;
		}

		public virtual long getBtID()
		{
			return btID;
		}

		public virtual void setBtID(long btID)
		{
			this.btID = btID;
		}

		public virtual int getPerMinuteCollectionLimit()
		{
			return perMinuteCollectionLimit;
		}

		public virtual void setPerMinuteCollectionLimit(int perMinuteCollectionLimit)
		{
			this.perMinuteCollectionLimit = perMinuteCollectionLimit;
		}

		public virtual int getMaxSessionDurationMillis()
		{
			return maxSessionDurationMillis;
		}

		public virtual void setMaxSessionDurationMillis(int maxSessionDurationMillis)
		{
			this.maxSessionDurationMillis = maxSessionDurationMillis;
		}

		public virtual int getCollectionsLastMinute()
		{
			return collectionsLastMinute.get();
		}

        public virtual int getCurrentCollectionCount()
		{
			return currentCollectionCount.get();
		}

		public virtual int getTotalCapturesNeeded()
		{
			return totalCapturesNeeded;
		}

		public virtual void setTotalCapturesNeeded(int totalCapturesNeeded)
		{
			this.totalCapturesNeeded = totalCapturesNeeded;
		}

        /// <summary>
        /// Raises the session total and the per-minute count together, so both limits see the same
        /// collection; decrementCollections lowers both to undo it.
        /// </summary>
        public virtual void addToCollections()
        {
            currentCollectionCount.incrementAndGet();
            collectionsLastMinute.incrementAndGet();
        }

        public virtual void decrementCollections()
        {
            currentCollectionCount.decrementAndGet();
            collectionsLastMinute.decrementAndGet();
        }

		public virtual bool captureOutliersOnly()
		{
			return captureOutliersOnlyFlag;
		}

		public virtual void setCaptureOutliersOnlyFlag(bool captureOutliersOnlyFlag)
		{
			this.captureOutliersOnlyFlag = captureOutliersOnlyFlag;
		}

		public virtual long getStartTime()
		{
			return startTime;
		}

		public virtual void setStartTime(long startTime)
		{
			this.startTime = startTime;
		}

	    /// <summary>
	    /// Clears only the per-minute counters, so the session total keeps counting toward
	    /// totalCapturesNeeded across minutes.
	    /// </summary>
	    public virtual void resetPerMinuteAttemptsCounter()
	    {
		    collectionsLastMinute.set(0);
		    attemptsForOutliersLastMinute.set(0);
	    }

		public virtual int getPerMinuteMaxAttemptsForOutliers()
		{
			return perMinuteMaxAttemptsForOutliers;
		}

		public virtual void setPerMinuteMaxAttemptsForOutliers(int perMinuteMaxAttemptsForOutliers)
		{
			this.perMinuteMaxAttemptsForOutliers = perMinuteMaxAttemptsForOutliers;
		}

		public virtual int getAttemptsForOutliersLastMinute()
		{
			return attemptsForOutliersLastMinute.get();
		}

		/// <summary>
		/// The checks run in order and the first limit reached returns false: per-minute
		/// collections, then session total, then per-minute outlier attempts, then age. With a
		/// limit of 2 per minute and 2 collections this minute, it returns false even if only 2 of
		/// 5 total captures are taken.
		/// </summary>
		public virtual bool isSnapshotNeeded()
		{
			if (collectionsLastMinute.get() >= perMinuteCollectionLimit)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Not valid Collections last min exceeded -" + collectionsLastMinute + "-" + perMinuteCollectionLimit);
				}
				return false;
			}
			if (currentCollectionCount.get() >= totalCapturesNeeded)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Not valid Total Count exceeded -" + currentCollectionCount.get() + "-" + totalCapturesNeeded);
				}
                return false;
			}
			// Applies only to outliers-only sessions with a nonzero attempt limit. With a limit of
			// 3, once 3 attempts are counted this minute, later calls fail here.
			if (captureOutliersOnlyFlag && perMinuteMaxAttemptsForOutliers != 0 && attemptsForOutliersLastMinute.get() >= perMinuteMaxAttemptsForOutliers)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Not valid Max outlier attempts exceeded -" + attemptsForOutliersLastMinute.get() + "-" + perMinuteMaxAttemptsForOutliers);
				}
				return false;
			}
			// Uses >=, so a 300000 ms session started at t is already expired at t + 300000.
			if ((com.alvirel.ee.util.clock.ClockUtils.getCurrentTime() - startTime) >= maxSessionDurationMillis)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Not valid session expired-" + com.alvirel.ee.util.clock.ClockUtilsHelper.getDateFromLong(startTime) + "-session duration" +maxSessionDurationMillis+ "-now" + com.alvirel.ee.util.clock.ClockUtilsHelper.getDateFromLong(com.alvirel.ee.util.clock.ClockUtils.getCurrentTime()));
				}
				return false;
			}
            if (logger.IsDebugEnabled)
			{
				logger.Debug("Session is Valid last min collection-" +  collectionsLastMinute +"-current-" + currentCollectionCount + "-" + perMinuteMaxAttemptsForOutliers);
			}
			return true;
		}

		public virtual System.String getSummaryMessage()
		{
			return summaryMessage;
		}

		public virtual void setSummaryMessage(System.String summaryMessage)
		{
			this.summaryMessage = summaryMessage;
		}
		
		/// <summary>
		/// Sessions that take all requests accept every one; outliers-only sessions accept only
		/// outliers.
		/// </summary>
		public virtual bool checkIfEligible(int timeTaken, bool errorOccurred)
		{
			if (captureOutliersOnlyFlag)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("For BT ID" + btID + " validating outliers" + attemptsForOutliersLastMinute);
				}
				// The attempt is counted before the outlier test, so outliers and rejected
				// requests both use up perMinuteMaxAttemptsForOutliers.
				attemptsForOutliersLastMinute.incrementAndGet();
				if (isOutlier(timeTaken, errorOccurred))
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug("sending snapshot, is an outlier");
					}
					return true;
				}
				else
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug("throwing away snapshot, not an outlier");
					}
                    // Undoes one addToCollections for this request. The rollback assumes one was
                    // made; without it, both counts drop one below the number of kept snapshots.
                    decrementCollections();
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// An error always counts as an outlier. Otherwise the threshold calculator's result for
		/// this transaction and time decides, and any result other than BELOW_THRESHOLD counts.
		/// </summary>
		private bool isOutlier(int timeTaken, bool errorOccurred)
		{
			if (errorOccurred)
			{
				return true;
			}

			return !com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ThresholdCompareResult.Result.BELOW_THRESHOLD.Equals(com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor().getThresholdCalculator().evaluateThreshold(agentBT, timeTaken).getResult());
		}

		/// <summary>
		/// Equality and GetHashCode use only the transaction ID and policy.
		/// </summary>
		public override bool Equals(object o)
		{
			if ((object) this == o)
			{
				return true;
			}
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			DiagnosticRequestCaptureSession that = (DiagnosticRequestCaptureSession) o;

			if (btID != that.btID)
			{
				return false;
			}
			// Counters, limits and agentBT are not compared, so two sessions for the same ID and
			// policy are equal whatever their progress.
			if (snapshotPolicy != that.snapshotPolicy)
			{
				return false;
			}
			return true;
		}

		public virtual System.String getDiagnosticSessionId()
		{
			return diagnosticSessionId;
		}

		public virtual void setDiagnosticSessionId(System.String diagnosticSessionId)
		{
			this.diagnosticSessionId = diagnosticSessionId;
		}

		public virtual AgentBusinessTransaction getBusinessTransaction()
		{
			return agentBT;
		}

		public override int GetHashCode()
		{
			int result = (snapshotPolicy != null ? snapshotPolicy.GetHashCode() : 0);
			// Folds the 64-bit ID into 32 bits by XOR of its high and low halves. The unsigned
			// shift keeps negative IDs from sign-extending. For example, btID 5 with a null policy
			// gives 31 * 0 + 5 = 5.
			result = 31 * result + (int) (btID ^ (long) ((ulong) btID >> 32));
			return result;
		}

		public override string ToString()
		{
            return "Diagnostic Request Snapshot Session Type [" + snapshotPolicy  + "] BT ID [" + btID.ToString() + "]";
		}
	}

}
