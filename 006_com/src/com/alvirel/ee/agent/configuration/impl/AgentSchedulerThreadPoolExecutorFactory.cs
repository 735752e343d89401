/*
 * Supplies the scheduled pools that AgentSchedulerManagerInstance creates: every create method
 * returns a new pool from ExecutorFactory.newScheduledThreadPool sized by poolSize, and the two
 * later overloads also pass the logger. The manager calls init with its logger before its first
 * create call, and all methods are virtual so a subclass handed to the manager can build pools
 * differently.
 */
using System.Collections.Generic;
using AlviRel.Log;

namespace com.alvirel.ee.agent.configuration.impl
{
    using AgentThreadListener = com.alvirel.ee.agent.configuration.spi.AgentThreadListener;
    using IAgentScheduledThreadPoolExecutor = com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor;
    using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
    using ExecutorFactory = com.alvirel.ee.util.csspecific.scheduler.ExecutorFactory;
    using AgentExecutorFactory = com.alvirel.ee.util.csspecific.scheduler.AgentExecutorFactory;
    using BoundsPolicy = com.alvirel.ee.util.collections.bounded.BoundsPolicy;
    using ICustomAction = com.alvirel.ee.util.collections.bounded.safety.ICustomAction;
    using ILogger = AlviRel.Log.ILogger;
    
    public class AgentSchedulerThreadPoolExecutorFactory
    {
        public AgentSchedulerThreadPoolExecutorFactory()
        {
        }

        public AgentSchedulerThreadPoolExecutorFactory(AgentExecutorFactory executorFactory)
        {
        }

        public virtual IAgentScheduledThreadPoolExecutor createExecutor(int poolSize, string name, IList<AgentThreadListener> listeners, ILogger logger)
        {
            return ExecutorFactory.newScheduledThreadPool(poolSize);
        }

        public virtual IAgentScheduledThreadPoolExecutor createExecutor(int poolSize, int maxTasksAllowed, BoundsPolicy? policy, ICustomAction customAction, string name, IList<AgentThreadListener> agentThreadListeners, ILogger logger)
        {
            return ExecutorFactory.newScheduledThreadPool(poolSize, logger);
        }

        /// <summary>
        /// Used for the cloud instance id pools, which the manager returns to its caller instead of
        /// keeping them.
        /// </summary>
        public virtual IAgentScheduledThreadPoolExecutor createNonPauseExecutor(int poolSize, ILogger logger, string name, IList<AgentThreadListener> agentThreadListeners)
        {
            return ExecutorFactory.newScheduledThreadPool(poolSize, logger);
        }

        /// <summary>
        /// Called by the manager's init and initProxyCoreScheduler before any pool is requested;
        /// this base version does nothing.
        /// </summary>
        public virtual void init(ILogger logger)
        {
        }
    }
}
