/*
 * Schedules a recurring collection capture and keeps it in step with configuration changes. start
 * passes two gates, the static enable flag and the collection-monitoring setting, and then
 * registers a Trigger with the global agent scheduler at a fixed rate. stop cancels the stored
 * future. handlePropertyChange updates the static settings and then starts, stops or restarts the
 * task. The settings are static and volatile, so every instance shares them, and the Trigger
 * re-reads the enable flag on every run.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.objectmonitor.config.boot;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory.collections;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using System;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory {
    public class PeriodicCollectionCaptureTriggerRule {
        private ILogger logger = new LazyLogger("com.alvirel.objectmonitor.PeriodicCollectionCaptureTriggerRule");

        /// <summary>
        /// The 120-minute default is not volatile, unlike the fields below that change at run time.
        /// </summary>
        public static int DEFAULT_COLLECTION_CAPTURE_INTERVAL_IN_MIN = 120;

        public static volatile int COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN = DEFAULT_COLLECTION_CAPTURE_INTERVAL_IN_MIN;
        public static volatile int DEFAULT_INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS = 60;
        public static volatile int INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS = DEFAULT_INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS;
        public static volatile bool ENABLE_PERIODIC_COLLECTION_CAPTURE = false;
        /// <summary>
        /// Holds the handle for the scheduled task, or null when none is scheduled. Because stop
        /// nulls it, a second stop call does nothing.
        /// </summary>
        private IAgentScheduledFuture future;

        public virtual void start() {
            if (!ENABLE_PERIODIC_COLLECTION_CAPTURE) {
                logger.Warn("Periodic collection capture is [disabled]. Will not start the task.");
                return;
            }

            if (!ObjectMonitoringServiceConfig.isCollectionMonitoringEnabled()) {
                logger.Warn("Collections tracking is [disabled]. Will not start the task.");
                return;
            }

            // Minutes become milliseconds through int arithmetic: the default delay of 60 gives
            // 3,600,000 ms and the default interval of 120 gives 7,200,000 ms. Values above 35,791
            // minutes exceed the int range in this product.
            future = AgentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(new Trigger(this),
                    INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS * 60 * 1000,
                    COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN * 60 * 1000,
                    AgentTimeUnit.MILLISECONDS);
            logger.Info($"###### Started [Periodic Collection Capture Rule] with startup delay [{INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS}] mins and periodic capture interval [{COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN}] mins ##############");
        }

        public virtual void stop() {
            if (future != null) {
                future.cancel(false);
                future = null;
                logger.Info("########## Stopped [Periodic Collection Capture Rule] #######");
            }
        }

        public virtual void handlePropertyChange(string propertyName, string newPropertyValue) {
            // The guard skips only one case: capture requested while already on. For example,
            // "true" while enabled does nothing. A false result always stores false and calls
            // stop. A true result while disabled stores true and calls start, which may still
            // decline if collection monitoring is off. false is passed as the parse fallback.
            if ("enable-periodic-collection-capture".Equals(propertyName)) {
                bool enableCapture = StringOperations.safeParseBoolean(newPropertyValue, false);
                if (!enableCapture || !ENABLE_PERIODIC_COLLECTION_CAPTURE) {
                    ENABLE_PERIODIC_COLLECTION_CAPTURE = enableCapture;
                    if (enableCapture) {
                        start();
                    } else {
                        stop();
                    }
                }
            } else if ("collection-capture-periodic-task-interval-in-mins".Equals(propertyName)) {
                // The current interval is the parse fallback; when it is used, the values compare
                // equal and the task is left alone. stop must come before start so the old future
                // is cancelled before it is replaced. The restarted task also waits the full
                // initial delay again.
                int interval = StringOperations.safeParseInteger(newPropertyValue, COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN);
                if (interval != COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN) {
                    COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN = interval;
                    logger.Info("Property [collection-capture-periodic-task-interval] modified. Will stop and restart the task.");
                    stop();
                    start();
                }
            } else if  ("initial-delay-to-start-periodic-collection-capture-in-mins".Equals(propertyName)) {
                int initialDelay = StringOperations.safeParseInteger(newPropertyValue, INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS);
                // Only the stored value changes here. The running schedule keeps its old delay
                // until start runs again, for example after an interval change or a re-enable.
                if (initialDelay != INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS) {
                    INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS = initialDelay;
                    logger.Info("Property [initial-delay-to-start-periodic-collection-capture] modified. This delay will take affect when the task is started again.");
                }
            }
        }

        /// <summary>
        /// Holds the scheduled body. It keeps the rule only to reach its logger; the enable flag it
        /// checks is static.
        /// </summary>
        private class Trigger : IAgentRunnable {
            private readonly PeriodicCollectionCaptureTriggerRule rule;

            public Trigger(PeriodicCollectionCaptureTriggerRule rule) {
                this.rule = rule;
            }
            public virtual void run() {
                try {
                    // The flag is re-checked on every run, so a disable that happens after
                    // scheduling skips the capture even if the future has not been cancelled yet.
                    if (ENABLE_PERIODIC_COLLECTION_CAPTURE) {
                        rule.logger.Info("Running [PeriodicCollectionCaptureRule]...");
                        // Passes no operation id, 2 for both capturePeriodInMins and ageInMins,
                        // and false for excludeFromBCIFixer.
                        OnDemandCollectionCaptureHandler.getInstance().startOnDemandCollectionCaptureSession(null, 2, 2, false);
                    }
                } catch (Exception e) {
                    rule.logger.Error(e, "Error running [PeriodicCollectionCaptureRule] - ");
                }
            }
        }
    }
}
