namespace com.alvirel.ee.agent.appagent.services.snapshot.sla
{
	using ISnapshotEligibility = com.alvirel.ee.agent.appagent.services.snapshot.policy.ISnapshotEligibility;
	using AtomicInt = com.alvirel.ee.util.spi.cm;
	using AtomicInteger = com.alvirel.ee.util.csspecific.atomic.dd;

	/// <summary>
	/// Caps snapshot collections and attempts with two counters. A collection can be given back,
	/// which lowers only the collection count, so the attempt count keeps rising until the ticker
	/// is replaced.
	/// </summary>
	public class SLACollectionTicker : ISnapshotEligibility
	{
		private int maxCollections;

		private int maxAttempts;

		private AtomicInt collectionTicker;

		private AtomicInt attemptTicker;

		private bool critical;

		private int thresholdValue;

		private int actualPerfValue;

		private int evalRequestsNumber;

		private long evalStartTime;

		/// <summary>
		/// constructor. Creates a counter to track the number of collections
		/// and a counter to track the number of attempts.
		/// </summary>
		/// <param name="maxCollections"> </param>
		/// <param name="maxAttempts"> </param>
		public SLACollectionTicker(int maxCollections, int maxAttempts)
		{
			collectionTicker = new AtomicInteger();
			attemptTicker = new AtomicInteger();
			this.maxCollections = maxCollections;
			this.maxAttempts = maxAttempts;
		}

		public virtual bool isCollectionEnabled()
		{
			// Both checks use <=, so one more call than the cap passes: with maxCollections 3, a
			// fourth collection is still allowed while the count reads 3.
			if (collectionTicker.bj() <= maxCollections)
			{
				if (attemptTicker.bj() <= maxAttempts)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Counts one more collection and one more attempt.
		/// </summary>
		public virtual void addToCollections()
		{
			// Both counters move together here, but only the collection counter is ever lowered,
			// so attempts bound the total tries and collections bound the kept ones.
			collectionTicker.bc();
			attemptTicker.bc();
		}

		/// <summary>
		/// Counts one collection less.
		/// </summary>
		public virtual void removeFromCollections()
		{
			collectionTicker.bu();
		}

		/// <returns> true if the SLA is in critical state, false otherwise. </returns>
		public virtual bool isCritical()
		{
			return critical;
		}

		public virtual void setCritical(bool critical)
		{
			this.critical = critical;
		}

		public virtual int getThresholdValue()
		{
			return thresholdValue;
		}

		public virtual void setThresholdValue(int thresholdValue)
		{
			this.thresholdValue = thresholdValue;
		}

		public virtual int getActualPerfValue()
		{
			return actualPerfValue;
		}

		public virtual void setActualPerfValue(int actualPerfValue)
		{
			this.actualPerfValue = actualPerfValue;
		}

		public virtual int getEvalRequestsNumber()
		{
			return evalRequestsNumber;
		}

		public virtual void setEvalRequestsNumber(int evalRequestsNumber)
		{
			this.evalRequestsNumber = evalRequestsNumber;
		}

		public virtual long getStartEval()
		{
			return evalStartTime;
		}

		public virtual void setStartEval(long startEval)
		{
			this.evalStartTime = startEval;
		}

		/// <summary>
		/// A request is eligible when its time reaches the threshold;
		/// otherwise its collection is given back.
		/// </summary>
		/// <param name="timeTaken"> </param>
		/// <param name="errorOccurred"> </param>
		public virtual bool checkIfEligible(int timeTaken, bool errorOccurred)
		{
			// A request whose time equals the threshold counts as eligible. errorOccurred is not
			// read here, so errors alone never make a request eligible.
			if (timeTaken >= thresholdValue)
			{
				return true;
			}
			// Gives back the collection counted before this check; without it, rejected requests
			// would use up the collection cap.
			removeFromCollections();
			return false;
		}

		public override string ToString()
		{
			return AlviRel.Utils.Wrappers.br.s(6, 31, 0, 1011695345) + collectionTicker + AlviRel.Utils.Wrappers.br.s(0, 7, 10, 1011695326) + attemptTicker + AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880734194, null);
		}
	}
}
