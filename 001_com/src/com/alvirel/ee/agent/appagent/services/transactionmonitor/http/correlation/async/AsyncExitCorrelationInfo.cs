namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation.async
{
	using OtelSpan = com.alvirel.opentelemetry.api.OtelSpan;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;

	/// <summary>
	/// Class to hold the info to do async correlation
	/// 
	/// Before this, correlation happens on CTC. currentExitCorrelatedCallCounter is unique for CTC per exit-call
	/// In case of async calls, the flow happens on 2 threads.
	/// 
	/// So, we need to hold context for origin thread and the async thread.
	/// </summary>
	public class AsyncExitCorrelationInfo
	{
		//Data available on Exit call
		private readonly long startTimeInMS;
		/// <summary>
		/// Both start times are fixed at construction, so they always describe the moment the exit
		/// call began on the origin thread.
		/// </summary>
		private readonly long startTimeInNS;

		//This information comes from client call in a ASYNC flow, when Endpoint (like end method)
		//is called. currentExitCorrelatedCallCounter on CTC for a call-back thread is always 0.
		private string sequenceCounter;
		/// <summary>
		/// Stays null until setSnapshotExitCall is called, so readers must allow for no origin
		/// snapshot.
		/// </summary>
		private SnapshotExitCall originSEC;

		//Needed for ExitCall resolution if needed in the flow (useMultipleBackends)
		private string backEndString;

		//For tracking purpose
		private readonly long parentCTCHash = -1;
		private readonly object context; //HTTPConnection in case of HC4

		//Otel tracking
		private OtelSpan span = null;

		/// <summary>
		/// Leaves context null. The -1 default of parentCTCHash never survives, because both
		/// constructors assign it.
		/// </summary>
		public AsyncExitCorrelationInfo(long startTimeInMS, long startTimeInNS, long parentCTCHash) : this(startTimeInMS, startTimeInNS, parentCTCHash, null)
		{
		}

		public AsyncExitCorrelationInfo(long startTimeInMS, long startTimeInNS, long parentCTCHash, object context)
		{
			this.startTimeInMS = startTimeInMS;
			this.startTimeInNS = startTimeInNS;
			this.parentCTCHash = parentCTCHash;
			this.originSEC = null;
			this.context = context;
		}

		public virtual long getStartTimeInMS()
		{
			return startTimeInMS;
		}

		public virtual long getStartTimeInNS()
		{
			return startTimeInNS;
		}

		public virtual string getSequenceCounter()
		{
			return sequenceCounter;
		}

		/// <summary>
		/// Filled in after construction, once the origin snapshot's sequence counter is known.
		/// </summary>
		public virtual void setSequenceCounter(string sequenceCounter)
		{
			this.sequenceCounter = sequenceCounter;
		}

		public virtual string getBackEndString()
		{
			return backEndString;
		}

		public virtual void setBackEndString(string backEndString)
		{
			this.backEndString = backEndString;
		}

		public virtual SnapshotExitCall getSnapshotExitCall()
		{
			return originSEC;
		}

		public virtual void setSnapshotExitCall(SnapshotExitCall sec)
		{
			this.originSEC = sec;
		}

		public virtual long getParentCTCHash()
		{
			return parentCTCHash;
		}

		/// <summary>
		/// We are holding the context for reference only.
		/// </summary>
		public virtual object getContext()
		{
			return context;
		}

		public virtual OtelSpan getSpan()
		{
			return span;
		}

		public virtual void setSpan(OtelSpan span)
		{
			this.span = span;
		}

		/// <summary>
		/// backEndString, parentCTCHash and context are not part of this text.
		/// </summary>
		public override string ToString()
		{
			return "AsyncExitCorrelationInfo{" +
					"originSEC=" + originSEC +
					", startTimeInMS=" + startTimeInMS +
					", startTimeInNS=" + startTimeInNS +
					", sequenceCounter='" + sequenceCounter + '\'' +
					", span=" + span +
					'}';
		}
	}
}
