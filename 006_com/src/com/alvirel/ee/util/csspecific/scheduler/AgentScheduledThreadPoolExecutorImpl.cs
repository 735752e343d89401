/*
 * Exposes an ADScheduledThreadPoolExecutor through the IAgentScheduledThreadPoolExecutor
 * interface. ExecutorFactory builds a new ADScheduledThreadPoolExecutor on each call and wraps it
 * in AgentScheduledThreadPoolExecutorImpl, whose remove forwards to the wrapped executor.
 * RunnableReturnValueHolder carries either a task's result or the exception it ended with back to
 * whoever reads it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.util.csspecific.scheduler
{
    class AgentScheduledThreadPoolExecutorImpl : AgentScheduledExecutorServiceImpl,
        com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor
    {
        private ADScheduledThreadPoolExecutor executor;

        public AgentScheduledThreadPoolExecutorImpl(ADScheduledThreadPoolExecutor executor)
        {
            this.executor = executor;
        }

        public virtual bool remove(IAgentRunnable task)
        {
            // A null executor makes remove return false instead of throwing.
            return executor != null && executor.remove(task);
        }

        public void setLogger(AlviRel.Log.ILogger logger)
        {
        }

        public void look()
        {
        }

        public void setLimit(int queueLimit)
        {
        }

        public void setGuardAgainstNanoTimeInconsistencies()
        {
        }

        public void setAgentSchedulerMeasurerProvider(IAgentSchedulerMeasurerProvider agentSchedulerMeasurerProvider)
        {
        }
    }

    static class ExecutorFactory
    {
        private static ADScheduledThreadPoolExecutor createADScheduledThreadPoolExecutor()
        {
            return new ADScheduledThreadPoolExecutor();
        }

        public static com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor newScheduledThreadPool(int corePoolSize)
        {
            // Forwards with a null logger, so both overloads end at the same construction path.
            return newScheduledThreadPool(corePoolSize, null);
        }

        public static com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor newScheduledThreadPool(
            int corePoolSize
            , AlviRel.Log.ILogger logger)
        {
            return toIAgentScheduledThreadPoolExecutor(createADScheduledThreadPoolExecutor());
        }

        private static com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor toIAgentScheduledThreadPoolExecutor(
            ADScheduledThreadPoolExecutor executor)
        {
            return new AgentScheduledThreadPoolExecutorImpl(executor);
        }
    }


    class RunnableReturnValueHolder<V>
    {
        private V _item;
        private Exception _ex;

        // Thread or Task may not call SetReturnValue. based on impl, so SetException to be called separately only if there is anything to be set
        public RunnableReturnValueHolder()
        {
        }

        public RunnableReturnValueHolder(V item)
        {
            // Presets the result; SetItem can still replace it later.
            this._item = item;
        }

        public V GetItem()
        {
            // If an exception was recorded, reading the item throws a new Exception with the
            // recorded one as its inner exception, even when an item was also set; with nothing
            // set it returns default(V).
            if (_ex != null)
            {
                throw new Exception("Runnable ended with exception", _ex);
            }

            return _item;
        }

        public void SetItem(V item)
        {
            this._item = item;
        }

        public void SetException(Exception ex)
        {
            // Overwrites any earlier exception; GetException returns it without throwing.
            _ex = ex;
        }

        public Exception GetException()
        {
            return _ex;
        }
    }
}
