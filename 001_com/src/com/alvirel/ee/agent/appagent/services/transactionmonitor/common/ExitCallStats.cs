/*
 * Holds mutable per-exit-call counters: call count, total time, error count and a separate exit
 * call counter. incrementCallCount is internal, so only this assembly can use it to add to the
 * call count, while the public setters let any caller overwrite each value.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ExitCallStats
    {
        private int callCount;

        private int totalTimeMs;

        private int errorCount;

        /// <summary>
        /// There is no increment method for this counter; it changes only through
        /// setExitCallCounter.
        /// </summary>
        private int exitCallCounter = 0;

        internal virtual void incrementCallCount()
        {
            callCount++;
        }

        public virtual int getCallCount()
        {
            return callCount;
        }

        public virtual void setCallCount(int callCount)
        {
            this.callCount = callCount;
        }

        public virtual int getTotalTimeMs()
        {
            return totalTimeMs;
        }

        public virtual void setTotalTimeMs(int totalTimeMs)
        {
            this.totalTimeMs = totalTimeMs;
        }

        public virtual void incrementErrorCount()
        {
            errorCount++;
        }

        public virtual int getErrorCount()
        {
            return errorCount;
        }

        public virtual void setErrorCount(int errorCount)
        {
            this.errorCount = errorCount;
        }

        public virtual int getExitCallCounter()
        {
            return exitCallCounter;
        }

        public virtual void setExitCallCounter(int exitCallCounter)
        {
            this.exitCallCounter = exitCallCounter;
        }
    }
}
