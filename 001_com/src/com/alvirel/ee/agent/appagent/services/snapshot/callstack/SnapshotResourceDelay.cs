namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    public class SnapshotResourceDelay
    {
        /// <summary> Resource of interest.  </summary>
        private readonly com.alvirel.ee.agent.appagent.services.resources.spi.IResource resourceWaitingFor;
        /// <summary> Time this segment began, in milliseconds, or 'wait start time'.  </summary>
        private long timeWaitStarted;
        /// <summary> Time spent waiting within this segment, in milliseconds, or 'wait duration'.  </summary>
        private readonly long waitTime;
        /// <summary> Cached toString value.(saving on re-allocation of objects  </summary>
        private string toStringValue;
        /// <param name="resourceWaitingFor">IResource</param>
        /// <param name="timeWaitStarted">long</param>
        /// <param name="waitTime">long</param>
        internal SnapshotResourceDelay(com.alvirel.ee.agent.appagent.services.resources.spi.IResource resourceWaitingFor, long timeWaitStarted, long waitTime)
        {
            this.resourceWaitingFor = resourceWaitingFor;
            // Unlike the resource and wait time, the start time stays writable so
            // setTimeWaitStarted can replace it.
            this.timeWaitStarted = timeWaitStarted;
            this.waitTime = waitTime;
        }
        /// <summary>
        /// Gets the resource being waited on in this segment.
        /// </summary>
        public virtual com.alvirel.ee.agent.appagent.services.resources.spi.IResource getResourceWaitingFor()
        {
            return resourceWaitingFor;
        }
        /// <summary>
        /// Gets the timestamp this wait segment began, in milliseconds.
        /// </summary>
        public virtual long getTimeWaitStarted()
        {
            return timeWaitStarted;
        }
        /// <summary>
        /// Sets the timestamp this wait segment began.
        /// </summary>
        public virtual void setTimeWaitStarted(long timeWaitStarted)
        {
            this.timeWaitStarted = timeWaitStarted;
        }
        /// <summary>
        /// Gets the time spent waiting in this segment, in milliseconds.
        /// </summary>
        public virtual long getWaitTime()
        {
            return waitTime;
        }
        /// <returns>A string representation of this delay.  </returns>
        public override string ToString()
        {
            // The text is built only on the first call and that same string is returned
            // afterwards, so later calls allocate nothing.
            if (toStringValue == null)
            {
                // The resource must be non-null here because its name is read. D prints plain
                // digits with no grouping, e.g. name db, start 1500, wait 20 gives Resource="db"
                // TimeWaitStarted=1500 WaitTime=20, with two spaces after the name.
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(string.Format("Resource=\"{0}\"  TimeWaitStarted={1:D} WaitTime={2:D}", resourceWaitingFor.getName(), System.Convert.ToInt64(timeWaitStarted), System.Convert.ToInt64(waitTime)));
                toStringValue = stringBuilder.ToString();
            }
            return toStringValue;
        }
    }
}
