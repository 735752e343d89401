/*
 * Registers locally tracked diagnostic entries with the controller and reports their per-minute
 * error counts. The scheduling constructor hands the instance to the global scheduler, which calls
 * run after a 5 second delay and then every 60 seconds. Subclasses supply the shared state: a
 * name-to-controller-id map, a name-to-ErrorValue map, a pending-registration count and the list
 * of entries still to register. Each run first registers pending entries, stores the returned ids
 * and marks their counters registered. It then reports metrics for every name that has an id.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    using System;
    using AlviRel.Log;
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
    using com.alvirel.ee.agent.configuration.spi;
    using com.alvirel.ee.agent.util.javalang;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.util.clock;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.util.csspecific.threads;
    using com.alvirel.ee.util.spi;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    
    public abstract class AMessageProcessor : IAgentRunnable
    {
        private const int INITIAL_RUN_DELAY_IN_SECONDS = 5;
        private const int RUN_INTERVAL_IN_SECONDS = 60;
        private IConfigurationChannel configChannel;
        private ErrorProcessor errorProcessor;
        private IAgentScheduledFuture future;
        
        protected internal AMessageProcessor(
            IConfigurationChannel configChannel,
            ErrorProcessor errorProcessor,
            IAgentSchedulerManager schedulerManager)
        {
            this.configChannel = configChannel;
            this.errorProcessor = errorProcessor;
            // The scheduler receives this instance as the runnable. The returned future is kept
            // only so it can be logged below.
            this.future = schedulerManager.getAgentGlobalScheduler()
                                          .scheduleWithFixedDelay(
                                              this, 
                                              5L, 
                                              60L, 
                                              AgentTimeUnit.SECONDS);
            ILogger logger = this.getLogger();
            logger.Info($"{this.getImplementationName()} is scheduled to run: {this.future}");
        }

        /// <summary>
        /// This constructor schedules nothing and leaves configChannel null, so run returns at once
        /// on such an instance.
        /// </summary>
        protected internal AMessageProcessor()
        {
        }

        protected internal abstract ILogger getLogger();

        protected internal abstract ADDRegistrationChannel getRegistrationChannel();
        
        protected internal abstract ADConcurrentHashMap<string, ADLong> getRegisteredADDsFromControllerContextVsId();
        
        protected internal abstract ADConcurrentHashMap<string, ErrorValue> getAddNameVsCounter();
        
        protected internal abstract IAgentAtomicInteger getUnregisteredCount();
        
        protected internal abstract string getImplementationName();
        
        protected internal abstract IList<ApplicationDiagnosticData> getAddToRegister();
        
        public abstract void unregisterAddIds(ADHashSet<long?> addIds);
        
        /// <summary>
        /// Walks only names that already have a controller id. Names without an ErrorValue are
        /// skipped. getAndSet(0) reports the count gathered since the last run and resets it in one
        /// step, so each error is reported once: 7 errors this minute are reported as 7, and the
        /// counter restarts at 0.
        /// </summary>
        protected internal virtual void reportMetrics()
        {
            ApplicationMetricReporter applicationMetricReporter = 
                TransactionMonitoringService.getTransactionMonitor().getApplicationMetricReporter();
            ADIterator<string> addNamesIterator = this.getRegisteredADDsFromControllerContextVsId().keySetIterator();
            while (addNamesIterator.hasNext())
            {
                string registeredADDName = addNamesIterator.next();
                ErrorValue errorValue = this.getAddNameVsCounter().get(registeredADDName);
                if (errorValue != null)
                {
                    applicationMetricReporter.reportError(
                        this.getRegisteredADDsFromControllerContextVsId().get(registeredADDName).get().Value, 
                        errorValue.getPerMinuteErrorCounter().getAndSet(0));
                }
            }
        }
        
        public virtual void run()
        {
            // Holds the start time only when debug logging is on; otherwise it stays 0.
            long diff = 0;
            try
            {
                // Without an active controller connection the whole run is skipped, including
                // metric reporting.
                if (this.configChannel == null || !this.configChannel.isControllerCommunicationActive())
                {
                    return;
                }

                if (this.getLogger().IsDebugEnabled)
                {
                    diff = ClockUtils.getCurrentTime();
                }

                // The registration round trip is made only while some entries are still counted as
                // unregistered.
                if (this.getUnregisteredCount().get() > 0 && this.configChannel.isControllerCommunicationActive())
                {
                    IList<ApplicationDiagnosticData> adds = this.getAddToRegister();
                    if (adds.Count > 0)
                    {
                        ADMap<string, long?> addsToAddId = this.getRegistrationChannel().registerWithController(
                            adds,
                            this.getLogger()).getVerifiedRegisteredADDs();
                        // A null result means nothing was verified. Registration updates are
                        // skipped, but metrics are still reported.
                        if (addsToAddId != null)
                        {
                            // Update all Register ADDs
                            foreach (string addName in addsToAddId.Keys)
                            {
                                // Only names already tracked in the counter map get an id and are
                                // marked registered. Each such name lowers the pending count by
                                // one: a count of 3 with 2 verified names leaves 1.
                                if (this.getAddNameVsCounter().containsKey(addName))
                                {
                                    ILogger logger = this.getLogger();
                                    logger.Info($"Registering {addName}, {addsToAddId.get(addName)}");
                                    this.getRegisteredADDsFromControllerContextVsId().put(
                                        addName,
                                        new ADLong(addsToAddId.get(addName)));
                                    this.getAddNameVsCounter().@get(addName).setRegistered(true);
                                    this.getUnregisteredCount().decrementAndGet();
                                }
                            }

                            // The full verified map goes to the error processor, including names
                            // skipped by the check above.
                            this.errorProcessor.updateErrorKeyFromControllerToLocalMap(addsToAddId);
                        }
                    }
                }

                // Runs whether or not registration happened, so already registered names keep
                // reporting each interval.
                this.reportMetrics();
            }
            catch (Exception exception)
            {
                // Exceptions from registration or reporting are logged here instead of leaving
                // run.
                this.getLogger().Error(exception, "Error in registering and/or reporting agent error messages");
            }
            finally
            {
                if (this.getLogger().IsDebugEnabled)
                {
                    ILogger logger = this.getLogger();
                    // Logs the elapsed time since the start value taken at the top of run.
                    logger.Debug($"Total Time taken in processing messages = {ClockUtils.getCurrentTime() - diff}");
                }

            }

        }
    }
}
