/*
 * Periodically reports which URLs produced each HTTP error code. The constructor schedules the
 * instance with a fixed delay. run reads the per-code keys from HTTPErrorCodeReporter and resolves
 * an id for each code, looking it up in ErrorProcessor and caching it on the key when the key has
 * none. For each resolved code it emits one diagnostics event with the URL counts and then clears
 * that key's URLs. Keys whose id stays 0 are skipped without clearing, so their counts carry over
 * to a later run.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using System;
using AlviRel.Common;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    public class UrlErrorEventGenerator : IAgentRunnable
    {

        /// <summary>
        /// Default reporting period, in seconds.
        /// </summary>
        private const long HTTP_ERROR_REPORTER_FREQUENCY = 900L; // 15 min
        private const long HTTP_ERROR_REPORTER_FREQUENCY_MILLIS = HTTP_ERROR_REPORTER_FREQUENCY * 1000L; /* 15 minutes */

        private readonly ILogger logger;
        private readonly ErrorProcessor errorProcessor;
        private readonly IEventGenerationService eventService;
        private readonly HTTPErrorCodeReporter errorCodeInterceptorHelper;

        /// <summary>
        /// Set at construction and again after each run that finds a non-empty error map.
        /// </summary>
        private IAgentVolatileLong timeOfLastErrorEventGeneratorRun;

        internal UrlErrorEventGenerator(ErrorProcessor errorProcessor, ILogger logger, IEventGenerationService eventService, IAgentScheduledExecutorService scheduler, HTTPErrorCodeReporter errorCodeInterceptorHelper)
        {
            this.logger = logger;
            this.eventService = eventService;
            this.errorProcessor = errorProcessor;
            this.errorCodeInterceptorHelper = errorCodeInterceptorHelper;
            timeOfLastErrorEventGeneratorRun = new AgentVolatileLongImpl(ClockUtils.getCurrentTime());
            if (logger.IsDebugEnabled)
                logger.Debug($"UrlErrorEventGenerator created at {new DateTime(timeOfLastErrorEventGeneratorRun.get()).ToString()}");

            long currentTimeMillis = ClockUtils.getCurrentTime();
            
            var schedulerFrequency = HTTP_ERROR_REPORTER_FREQUENCY_MILLIS;
			// The property is read in seconds; an absent or unparsable value falls back to -1.
			long frequency = StringOperations.safeParseLong(SystemUtils.getProperty("url.error.report.frequency"), -1L);

			if (frequency == -1)
			{
				schedulerFrequency = HTTP_ERROR_REPORTER_FREQUENCY_MILLIS;
			}
			else
			{
				// Example: a property value of 60 schedules runs every 60000 ms, while the default
				// is 900 s, which is 900000 ms.
				schedulerFrequency = frequency * 1000L;
			}

			// ClockUtils computes the first delay from the current time and the period, so runs
			// fall on that helper's synced boundaries rather than at an arbitrary offset from
			// startup.
			long initialDelay = ClockUtils.getTimeUntilNextHourlySyncedDurationStart(currentTimeMillis, schedulerFrequency);

			scheduler.scheduleWithFixedDelay(this, initialDelay, schedulerFrequency, AgentTimeUnit.MILLISECONDS);
        }

        public virtual void run()
        {
            ADConcurrentHashMap<HttpErrorCodeKey, HttpErrorCodeKey> errorURLMap = errorCodeInterceptorHelper.getAllErrorURLs();

            long currentTimeMillis = ClockUtils.getCurrentTime();
            if (logger.IsDebugEnabled)
                logger.Debug($"UrlErrorEventGenerator.run() running at {new DateTime(timeOfLastErrorEventGeneratorRun.get()).ToString()}");
            if (!errorURLMap.isADCHMEmpty())
            {
                ADIterator<HttpErrorCodeKey> iterator = errorURLMap.keySetIterator();
                while (iterator.hasNext())
                {
                    HttpErrorCodeKey errorCodeKey = iterator.next();
                    int errorCode = errorCodeKey.getErrorCode();
                    long addIdForTransaction = errorCodeKey.getAddid();
                    // 0 means no id is known yet, so the error processor's per-code mapping is
                    // consulted and any hit is stored on the key for later runs.
                    if (addIdForTransaction == 0L)
                    {
                        ADLong addId = errorProcessor.getAddIdForErrorCodes().get(errorCode);
                        if (addId != null)
                        {
                            addIdForTransaction = addId.get().Value;
                            errorCodeKey.setAddid(addIdForTransaction);
                        }
                    }

                    // Without an id the key produces no event and keeps its URLs.
                    if (addIdForTransaction != 0L)
                    {
                        ADConcurrentHashMap<string, IAgentAtomicInteger> URLsMap = errorCodeKey.getValue();
                        if (URLsMap != null && !URLsMap.isADCHMEmpty())
                        {
                            // Counts are copied as strings into a fresh map, so the event holds a
                            // snapshot of the counts.
                            ADMap<string, string> urlMap = new ADHashMap<string, string>();
                            ADIterator<string> keyIter = URLsMap.keySetIterator();
                            while (keyIter.hasNext())
                            {
                                string url = keyIter.next();
                                IAgentAtomicInteger aint = URLsMap.get(url);
                                urlMap.put(url, System.Convert.ToString(aint.get()));
                            }

                            if (logger.IsDebugEnabled)
                                logger.Debug($"URLs causing {System.Convert.ToString(errorCode)} in last 15 minutes {urlMap}");

                            // The event spans from the key's interval start to now, and now is set
                            // as the end time on the next line.
                            AgentEventData appEvent = new AgentEventData(errorCodeKey.getIntervalStartTimestamp(), new NotificationSeverity?(NotificationSeverity.ERROR), new EventType?(EventType.AGENT_DIAGNOSTICS), urlMap, "URLs that caused " + System.Convert.ToString(errorCode) + " errors in 15 minute interval", addIdForTransaction);
                            appEvent.setEndTime(currentTimeMillis);
                            appEvent.setSubType("HTTP_ERROR_CODE_DETAILS");
                            eventService.addApplicationEvent(appEvent);
                            // Receives the same timestamp used as the event's end time.
                            errorCodeKey.clearURLs(currentTimeMillis);
                        }
                    }
                }
                // Not updated when the map was empty, so this value records the last run that
                // found data.
                timeOfLastErrorEventGeneratorRun.set(currentTimeMillis);
            }

        }

        /// <summary>
        /// Returns the construction time until a run finds a non-empty error map.
        /// </summary>
        public virtual long getTimeOfLastErrorEventGeneratorRun()
        {
            return timeOfLastErrorEventGeneratorRun.get();
        }
    }
}
