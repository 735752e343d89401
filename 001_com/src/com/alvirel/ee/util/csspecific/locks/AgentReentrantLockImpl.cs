/*
 * Builds a reentrant lock on this object's Monitor and keeps, next to it, the owning thread and a
 * nesting count so that diagnostics can report who holds the lock. acquireLock and tryLock enter
 * the monitor first and only then record the owner and bump the count. unlock lowers the count,
 * clears the owner on the last release, and then exits the monitor. ToString,
 * getCallStackForOwningThread and isHeldByCurrentThread read the recorded owner without entering
 * the monitor, and newCondition hands this lock to the condition it builds.
 */
using System;
using System.Threading;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.util.spi;
using AlviRel.Utils;
using ThreadState = System.Threading.ThreadState;

namespace com.alvirel.ee.util.csspecific.locks
{
    public class AgentReentrantLockImpl : IAgentLock
    {
        // Resolution timestamp
        private static readonly TimeSpan ResolutionTimestamp = TimeSpan.FromMilliseconds(10);

        private Thread _currentOwner;

        /// <summary>
        /// Number of nested entries by the owner; the owner is cleared only when this drops back to
        /// zero.
        /// </summary>
        private int _holdCount;

        public void acquireLock()
        {
            Monitor.Enter(this);
            _currentOwner = Thread.CurrentThread;
            _holdCount++;
        }

        public bool tryLock(long timeout, TimeUnit unit)
        {
            TimeSpan timeSpan;

            switch (unit) {
                case TimeUnit.SECONDS:
                    timeSpan = TimeSpan.FromSeconds(timeout);
                    break;
                case TimeUnit.MILLISECONDS:
                    timeSpan = TimeSpan.FromMilliseconds(timeout);
                    break;
                case TimeUnit.MICROSECONDS:
                    // One tick is 100 ns, so 1 µs is 10 ticks; for example, 500 µs becomes 5000
                    // ticks (0.5 ms), which the floor below raises to 10 ms.
                    timeSpan = TimeSpan.FromTicks(timeout * 10);
                    if (timeSpan < ResolutionTimestamp)
                    {
                        timeSpan = ResolutionTimestamp;
                    }
                    break;
                default:
                    // Any other unit ignores the timeout and waits 10 ms.
                    timeSpan = ResolutionTimestamp;
                    break;
            }

            var lockAcquired = Monitor.TryEnter(this, timeSpan);

            if (lockAcquired)
            {
                _currentOwner = Thread.CurrentThread;
                _holdCount++;
            }
            return lockAcquired;
            
        }

        public void unlock()
        {
            // The count is touched only when the calling thread holds the monitor; with two nested
            // entries, the first unlock leaves the count at 1 and keeps the owner.
            if (Monitor.IsEntered(this) && --_holdCount == 0)
            {
                _currentOwner = null;
            }
            Monitor.Exit(this);
        }

        public IAgentCondition newCondition()
        {
            return new AgentConditionImpl(this);
        }

        private string OwnerString
        {
            get
            {
                var thread = _currentOwner;
                return thread != null
                    ? string.Format("[Locked by thread {0}]", thread.ManagedThreadId)
                    : "[Unlocked]";
            }
        }

        public override string ToString()
        {
            return base.ToString() + OwnerString;
        }

        public string getCallStackForOwningThread()
        {
            // The field is copied to a local so that the null check and the stack read see the
            // same thread; the result is null when the lock is free or its owner has ended.
            var thread = _currentOwner;
            return thread != null && thread.IsAlive
                ? "Thread holding lock stack summary:\n" + ThreadUtil.getStackSummary(thread)
                : null;
        }

        public bool isHeldByCurrentThread()
        {
            var owner = _currentOwner;
            return owner != null && owner.ManagedThreadId == Thread.CurrentThread.ManagedThreadId;
        }

    }
}
