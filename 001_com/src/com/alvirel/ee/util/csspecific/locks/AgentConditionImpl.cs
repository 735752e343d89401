/*
 * Lets the lock's owner wait and wake waiters through the Monitor of the lock object itself, so
 * waits and wake-ups share one monitor.
 */
using System.Threading;

namespace com.alvirel.ee.util.csspecific.locks
{
    public class AgentConditionImpl : com.alvirel.ee.util.spi.IAgentCondition
    {
        private readonly AgentReentrantLockImpl _lock;

        public AgentConditionImpl(AgentReentrantLockImpl @lock)
        {
            _lock = @lock;
        }

        public void await()
        {
            // Monitor.Wait releases the monitor while waiting, and it throws
            // SynchronizationLockException unless the calling thread already holds the monitor of
            // _lock.
            System.Threading.Monitor.Wait(_lock);
        }

        public void signalAll()
        {
            System.Threading.Monitor.PulseAll(_lock);
        }
    }
}
