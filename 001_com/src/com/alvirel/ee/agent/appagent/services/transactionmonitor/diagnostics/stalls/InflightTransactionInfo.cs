using com.alvirel.ee.util.clock;
using System.Threading;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;



namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls
{



	/// <summary>
	/// Holds information about a particular in-flight transaction.
	/// </summary>
	public class InflightTransactionInfo
	{
		/// <summary>
		/// Start time of transaction. </summary>
		private long startTimeStamp;

		/// <summary>
		/// Thread the in-flight transaction is running on. </summary>
		private readonly Thread thread;

        /// <summary>
        /// Context the in-flight transaction is running on. </summary>
        private readonly ICurrentRequestContext requestContext;

        /// <summary>
        /// ms
        /// </summary>
        private long totalPauseTime;
        /// <summary>
        /// when did the last pause start
        /// </summary>
        private long? startPauseTime;

        public InflightTransactionInfo(Thread thread, long timestamp, ICurrentRequestContext requestContext)
		{
			this.thread = thread;
			startTimeStamp = timestamp;
            this.requestContext = requestContext;
        }

		public virtual Thread getThread()
		{
			return thread;
		}
		public virtual long getStartTimeStamp()
		{
			return startTimeStamp;
		}

		public virtual ICurrentRequestContext getRequestContext()
		{
			return requestContext;
		}


        /// <summary>
        /// Nesting semantics - top-level wins
        /// </summary>
        /// <returns>we will return a non-null value only if the pause clock starts anew</returns>
        public virtual long? pauseClock()
        {
            // Only the outermost pause starts the clock. Nested pauses get null back, so their end
            // calls change nothing.
            if (!startPauseTime.HasValue)
            {
                startPauseTime = ClockUtils.getCurrentTime();
                // The returned start time is the owner token that endPauseClock must be given to
                // close this pause.
                return startPauseTime;
            }

            return null;
        }

        /// <returns>ms</returns>
        public virtual long getPauseTime()
        {
            // A pause still open counts up to now, and a start time of 0 is treated as no open
            // pause. For example, a total of 200 plus a pause open since 1000, read at 1300, gives
            // 500.
            return totalPauseTime + (startPauseTime.HasValue && startPauseTime.Value != 0 ? ClockUtils.getCurrentTime() - startPauseTime.Value : 0);
        }



        public virtual void endPauseClock(long? owner)
        {
            //only if we have an existing startPause  && the startpause was started at this level
            if (startPauseTime.HasValue && startPauseTime.Equals(owner))
            {
                // For example, a pause started at 1000 and ended at 1500 adds 500 ms.
                totalPauseTime += ClockUtils.getCurrentTime() - startPauseTime.Value;
                startPauseTime = null;
            }
        }



        private bool stallRSDSentField;




        public virtual void setStallRSDSent(bool b)
        {
            stallRSDSentField = b;
        }




        public virtual bool stallRSDSent()
        {
            return stallRSDSentField;
        }



        public override string ToString() 
        {
            return "InflightTransactionInfo{startTimeStamp=" + startTimeStamp + ", thread=" + thread + ", stallRSDSentField=" + stallRSDSentField + "}";
        }
    }

}
