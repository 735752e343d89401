using AlviRel.Log;
using AlviRel.Utils.Logger;
using AlviRel.Utils.Threading;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.spi;

using System.Threading;
using System.Timers;

namespace com.alvirel.ee.util.csspecific.scheduler {
    /// <summary>
    /// The flags are volatile because cancel, Done and get may run on different threads.
    /// </summary>
    internal class AgentScheduledFutureImpl : IAgentScheduledFuture {
        private static readonly LazyLogger Log = new LazyLogger(DotNetLogContext.ROOT+"AgentScheduledFutureImpl");
        private volatile bool _cancelled = false;
        private volatile bool _done = false;
        private readonly DotNetThreadImpl _thread;

        internal AgentScheduledFutureImpl(DotNetThreadImpl thread) {
            this._thread = thread;
        }

        /// <summary>
        /// Flags both the thread and this future. It returns true every time, including repeat
        /// calls and calls after completion.
        /// </summary>
        public virtual bool cancel(bool mayInterruptIfRunning) {
            Log.Trace("Future is cancelled");
            if (_thread != null) {
                _thread.Cancelled = true;
            }
            _cancelled = true;
            return true; // according to the spec true is returned if the cancel operation has succeeded.
        }

        /// <summary>
        /// The timeout is not used. This behaves as cancel(true).
        /// </summary>
        public bool cancel(int waitIfRunningTimeout) {
            return cancel(true);
        }

        public virtual bool isCancelled() {
            return _cancelled;
        }

        public virtual bool isDone() {
            return _done;
        }

        public bool Done {
            set {
                _done = value;
            }
        }

        /// <summary>
        /// Check on scheduled future task status, checking every 1ms until the job is done. </summary>
        /// <param name="timeoutInMs"> - not used </param>
        /// <returns> returns future value after job has been done. Return null if the future has been cancelled. </returns>
        public object @get(long timeoutInMs) {
            // Polls every millisecond. A future cancelled before or during the wait returns null.
            // If neither flag is ever set, this waits forever.
            while (!_done || _cancelled) {
                System.Threading.Thread.Sleep(1);
                if (_cancelled) {
                    return null;
                }
            }

            // A plain runnable task has no holder, so it yields null once done. A callable task
            // returns the stored item.
            return _retValHolder==null ? null : _retValHolder.GetItem();
        }

        private RunnableReturnValueHolder<object> _retValHolder;

        public void setReturnValue(RunnableReturnValueHolder<object> retValHolder) {
            _retValHolder = retValHolder;
        }
    }

}
