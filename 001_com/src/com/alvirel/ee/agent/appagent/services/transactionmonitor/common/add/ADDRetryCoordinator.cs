/*
 * Sets up retries for registering application diagnostic data with five retry tasks of growing
 * intervals, from one minute to one day. create builds the tasks, links each to the next as its
 * successor, and schedules all five on the agent's global scheduler. retryADD hands data to the
 * first task, and getTask1 and getSuccessfulPool expose the shared pieces. All five tasks share
 * the same configuration channel, sender, REST request factory and pool of successful
 * registrations. create must run before retryADD or getTask1 return anything useful.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add
{
    public class ADDRetryCoordinator
    {
        /// <summary>
        /// Despite the MINS names, these values are seconds, because every schedule call below
        /// passes AgentTimeUnit.SECONDS; for example, 28800 s is 480 minutes.
        /// </summary>
        public const int TASK_INTERVAL_1_MIN = 60;
        public const int TASK_INTERVAL_5_MINS = 300;
        public const int TASK_INTERVAL_60_MINS = 3600;
        public const int TASK_INTERVAL_480_MINS = 28800;
        public const int TASK_INTERVAL_1440_MINS = 86400;

        private readonly IConfigurationChannel configurationChannel;
        private readonly ADDRegistrationSender sender;
        private readonly IAgentRESTRequestFactory agentRestRequestFactory;
        private readonly ADDSuccessfulPool successfulPool;
        private readonly IAgentSchedulerManager schedulerManager;
        /// <summary>
        /// Null until create runs, so retryADD before create throws a NullReferenceException.
        /// </summary>
        private ADDRegistrationRetryTask task1;

        public ADDRetryCoordinator(
            IConfigurationChannel configurationChannel,
            ADDRegistrationSender sender,
            RestRequestFactory restRequestFactory,
            ADDSuccessfulPool addSuccessfulPool,
            IAgentSchedulerManager schedulerManager)
        {
            this.configurationChannel = configurationChannel;
            this.sender = sender;
            // The agent-level request factory is resolved once here and shared by every task built
            // in create.
            agentRestRequestFactory = restRequestFactory.agentRestRequestFactory();
            successfulPool = addSuccessfulPool;
            this.schedulerManager = schedulerManager;
        }

        /// <summary>
        /// Builds and schedules a fresh chain on each call, so a second call schedules five more
        /// tasks and replaces task1. It returns the head of the chain, the only entry point for new
        /// data.
        /// </summary>
        public virtual ADDRegistrationRetryTask create()
        {
            task1 = new ADDRegistrationRetryTask("task1-" + TASK_INTERVAL_1_MIN + "mins", configurationChannel, sender,
                agentRestRequestFactory,
                successfulPool);
            var task2 = new ADDRegistrationRetryTask("task2-" + TASK_INTERVAL_5_MINS + "mins", configurationChannel,
                sender, agentRestRequestFactory,
                successfulPool);
            var task3 = new ADDRegistrationRetryTask("task3-" + TASK_INTERVAL_60_MINS + "mins", configurationChannel,
                sender, agentRestRequestFactory,
                successfulPool);
            var task4 = new ADDRegistrationRetryTask("task4-" + TASK_INTERVAL_480_MINS + "mins", configurationChannel,
                sender, agentRestRequestFactory,
                successfulPool);
            var task5 = new ADDRegistrationRetryTask("task5-" + TASK_INTERVAL_1440_MINS + "mins", configurationChannel,
                sender, agentRestRequestFactory,
                successfulPool);
            // Each task gets the next, slower task as its successor; task5 has a null successor,
            // so it ends the chain.
            task1.setNextTask(task2);
            task2.setNextTask(task3);
            task3.setNextTask(task4);
            task4.setNextTask(task5);
            task5.setNextTask(null);
            // The initial delay equals the period, so nothing runs right away: task1 first fires
            // after 60 s and then every 60 s, and task5 first fires after 86400 s.
            schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(task1, TASK_INTERVAL_1_MIN,
                TASK_INTERVAL_1_MIN,
                AgentTimeUnit.SECONDS);
            schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(task2, TASK_INTERVAL_5_MINS,
                TASK_INTERVAL_5_MINS,
                AgentTimeUnit.SECONDS);
            schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(task3, TASK_INTERVAL_60_MINS,
                TASK_INTERVAL_60_MINS,
                AgentTimeUnit.SECONDS);
            schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(task4, TASK_INTERVAL_480_MINS,
                TASK_INTERVAL_480_MINS,
                AgentTimeUnit.SECONDS);
            schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(task5, TASK_INTERVAL_1440_MINS,
                TASK_INTERVAL_1440_MINS,
                AgentTimeUnit.SECONDS);

            return task1;
        }

        public virtual ADDRegistrationRetryTask getTask1()
        {
            return task1;
        }

        public virtual ADDSuccessfulPool getSuccessfulPool()
        {
            return successfulPool;
        }

        /// <summary>
        /// New data always enters at the one-minute task; the slower tasks only get what is passed
        /// down the chain.
        /// </summary>
        public virtual void retryADD(ApplicationDiagnosticData data)
        {
            task1.queueForRetry(data);
        }
    }
}
