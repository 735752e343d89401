/*
 * Lazily builds one EventGenerationService that runs on the agent's global scheduler and uses the
 * controller time-skew handler, a publish interval and a per-timeslice event cap. The interval is
 * read once from a system property given in seconds. The cap can be changed through
 * setMaxEventSize, but both values are only read when the service is first created.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    [NodePropertyListener(id = "EventGenerationServiceFactory")]
    public class EventGenerationServiceFactory
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.event.EventGenerationService");

        public const string KEY_MAX_EVENT_SIZE = "max-event-size-per-timeslice";

        private const int DEFAULT_MAX_EVENT_SIZE = 100;

        private readonly IAgentScheduledThreadPoolExecutor agentGlobalScheduler;

        private readonly IControllerTimeSkewHandler skewHandler;

        private volatile EventGenerationService instance;

        /// <summary>
        /// Held in milliseconds, with a default of 60000.
        /// </summary>
        private int publishFrequency = 1000 * 60; // every minute

        private int maxEventSize = DEFAULT_MAX_EVENT_SIZE;

        public EventGenerationServiceFactory(IAgentSchedulerManager schedulerManager, IConfigurationChannel channel,
            IConfigManager configManager)
        {
            agentGlobalScheduler = schedulerManager.getAgentGlobalScheduler();
            skewHandler = channel.getSkewHandler();
            String intervalStr = SystemUtils.getProperty("alvirel.event.publish.interval");
            if (intervalStr != null)
            {
                try
                {
                    // The property is given in seconds: a value of "30" becomes 30 * 1000 = 30000
                    // ms. A non-numeric value is logged and the one-minute default is kept.
                    publishFrequency = System.Convert.ToInt32(intervalStr)*1000;
                }
                catch (FormatException)
                {
                    logger.Error($"Invalid {"alvirel.event.publish.interval"} value: {intervalStr}");
                }
            }

            // Registration happens only after every field is set, so the listener is fully
            // initialised when registered.
            configManager.registerConfigPropertyChangeListener(this);
        }

        [NodeProperty(key = KEY_MAX_EVENT_SIZE, defaultValue = DEFAULT_MAX_EVENT_SIZE, description = "Maximum Event Size per timeslice")]
        public virtual void setMaxEventSize(int newValue)
        {
            logger.Info($"Max event size per timeslice changed from [{maxEventSize}] to [{newValue}]");
            // This only affects a service not created yet. An existing instance keeps the value it
            // was built with, because the int was passed by value.
            maxEventSize = newValue;
        }

        public virtual int getMaxEventSize()
        {
            return maxEventSize;
        }

        public virtual EventGenerationService getEventGenerationService()
        {
            // Double-checked locking: the volatile field lets the unlocked read see a fully
            // published instance, and the second check inside the lock stops two threads from both
            // constructing one.
            if (instance == null)
            {
                lock (this)
                {
                    if (instance == null)
                    {
                        // The scheduler field is cast to IAgentScheduledExecutorService because
                        // that is the type the service constructor takes.
                        instance = new EventGenerationService(logger, maxEventSize, publishFrequency,
                            (IAgentScheduledExecutorService) agentGlobalScheduler, skewHandler);
                    }
                }
            }

            return instance;
        }
    }
}
