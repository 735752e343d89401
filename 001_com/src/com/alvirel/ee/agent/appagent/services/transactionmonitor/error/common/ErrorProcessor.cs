/*
 * Collects error objects from instrumented code into a bounded queue and, on each run, turns them
 * into controller-registered diagnostic data and reported counts. Producers call queue; run drains
 * the queue through process, sends everything still pending to the controller in
 * registerPendingADDs, and then reports the per-id counts. Because registration happens before
 * reporting, counts carried over from registration go out in the same cycle. State is shared
 * through three injected registries: pending errors with their occurrence counts, registered keys
 * with ids and counts, and ids the controller deleted, which suppress reporting until an id is
 * handed out again. A static limit caps pending errors for all instances, and a flag records the
 * controller's limit until resetCounters clears it.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using ADDRegistrationChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add.ADDRegistrationChannel;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    /// <summary>
    /// Registers the errors the agent sees as error diagnostic data (ADDs) with the controller and
    /// reports them. Every 10 seconds it drains the queued errors: errors with a registered id are
    /// counted (per application, per business transaction, and as application error events when
    /// they happened outside a BT), the others wait in the unregistered registry until the
    /// controller gives them an id. HTTP error codes keep the id of their ADD for the URL events.
    /// </summary>
    public class ErrorProcessor : IAgentRunnable, IBTDataLifecycleListener
    {
        /// <summary>
        /// Static, so all instances share it, and it is also handed to the URL error event
        /// generator.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.error.ErrorProcessor");

        /// <summary>
        /// Capacity of the queue between producers and run; isErrorsToProcessQueueFull compares
        /// against the same value.
        /// </summary>
        private const int ERRORS_TO_PROCESS_QUEUE_LIMIT = 1000;

        private const int DEFAULT_ERROR_ADD_REGISTRATION_LIMIT = 500;

        /// <summary>
        /// Static and volatile: one value for every instance, written by
        /// setErrorADDRegistrationLimit from any thread and read at each limit check without
        /// locking.
        /// </summary>
        private static volatile int errorADDRegistrationLimit = DEFAULT_ERROR_ADD_REGISTRATION_LIMIT;

        private readonly ADDRegistrationChannel addRegistrationChannel;
        private readonly IEventGenerationService eventService;
        private readonly dagger.Lazy<TransactionMonitoringService> tms;
        private readonly StackTraceErrorObjectFactory stackTraceErrorObjectFactory;
        private readonly InternalErrorMetricHolder internalErrorMetricHolder;
        private readonly EventCounter eventCounter;
        private readonly UnregisteredErrorRegistry unregisteredErrorRegistry;
        private readonly RegisteredErrorRegistry registeredErrorRegistry;
        private readonly PurgedApplicationDiagnosticData purgedApplicationDiagnosticData;
        /// <summary>
        /// Filled by queue from any thread and emptied only by run or by a hot disable.
        /// </summary>
        private readonly BoundedConcurrentLinkedQueue<IErrorObject> errorsToProcessQueue;
        private readonly UrlErrorEventGenerator urlErrorEventGenerator;

        /// <summary>
        /// Set when a registration response lists keys the controller refused, and cleared only by
        /// resetCounters.
        /// </summary>
        private volatile bool controllerErrorRegistrationLimitReached;

        public ErrorProcessor(ADDRegistrationChannel addRegistrationChannel, EventGenerationServiceFactory eventServiceFactory, dagger.Lazy<TransactionMonitoringService> tms, IAgentSchedulerManager schedulerManager, HTTPErrorCodeReporter errorCodeInterceptorHelper, StackTraceErrorObjectFactory stackTraceErrorObjectFactory, InternalErrorMetricHolder internalErrorMetricHolder, EventCounter eventCounter, UnregisteredErrorRegistry unregisteredErrorRegistry, RegisteredErrorRegistry registeredErrorRegistry, PurgedApplicationDiagnosticData purgedApplicationDiagnosticData)
        {
            this.addRegistrationChannel = addRegistrationChannel;
            eventService = eventServiceFactory.getEventGenerationService();
            this.tms = tms;
            this.stackTraceErrorObjectFactory = stackTraceErrorObjectFactory;
            this.internalErrorMetricHolder = internalErrorMetricHolder;
            this.eventCounter = eventCounter;
            this.unregisteredErrorRegistry = unregisteredErrorRegistry;
            this.registeredErrorRegistry = registeredErrorRegistry;
            this.purgedApplicationDiagnosticData = purgedApplicationDiagnosticData;
            errorsToProcessQueue = new BoundedConcurrentLinkedQueue<IErrorObject>(ERRORS_TO_PROCESS_QUEUE_LIMIT, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, "TransactionMonitoringService", "ErrorProcessor-errorsToProcessQueue-limit");
            urlErrorEventGenerator = new UrlErrorEventGenerator(this, logger, eventService, schedulerManager.getAgentGlobalScheduler(), errorCodeInterceptorHelper);
        }

        /// <summary>
        /// The most error ADDs the agent keeps waiting for registration ("max-error-add-registration-limit").
        /// </summary>
        public static void setErrorADDRegistrationLimit(int limit)
        {
            // A new value applies at the next limit check and evicts nothing. Lowering it below
            // the current pending count only blocks new keys, and a value of zero or less makes
            // every check report the limit as reached.
            errorADDRegistrationLimit = limit;
        }

        public virtual bool queue(IErrorObject errorObject)
        {
            // Returns the bounded queue's offer result, so a caller can tell whether the error was
            // accepted.
            return errorsToProcessQueue.offer(errorObject);
        }

        public virtual bool isErrorsToProcessQueueFull()
        {
            // The size is read without draining, so it can change right after the check.
            return CollectionHelper.queueSize(errorsToProcessQueue) >= ERRORS_TO_PROCESS_QUEUE_LIMIT;
        }

        public virtual ADBlockingQueue<IErrorObject> getErrorsToProcessQueue()
        {
            return errorsToProcessQueue;
        }

        public virtual bool isAgentErrorRegistrationLimitReached()
        {
            // Counts distinct pending keys, not occurrences. With the default of 500, reaching 500
            // pending keys makes this true, and process and
            // queueErrorObjectForStackTraceRegistration then stop adding errors.
            return unregisteredErrorRegistry.size() >= errorADDRegistrationLimit;
        }

        public virtual bool isControllerErrorRegistrationLimitReached()
        {
            return controllerErrorRegistrationLimitReached;
        }

        /// <summary>
        /// The controller id of the error's ADD; -1 while it has none.
        /// </summary>
        public virtual long getErrorId(IErrorObject errorObject)
        {
            // The unique key is tried first. The error key lookup only finds ids set through
            // addKeyToErrorMapping followed by updateErrorKeyFromControllerToLocalMap.
            long? id = registeredErrorRegistry.getId(errorObject.getUniqueKeyString());
            if (!id.HasValue)
            {
                id = registeredErrorRegistry.getId(errorObject.getErrorKey());
            }
            return id ?? -1L;
        }

        /// <summary>
        /// Names an ADD that another processor registers (the logger message counters) under the
        /// key its errors carry, so the controller's id for the name also identifies those errors.
        /// </summary>
        public virtual void addKeyToErrorMapping(string addName, ErrorKey errorKey)
        {
            registeredErrorRegistry.mapName(addName, errorKey);
        }

        /// <summary>
        /// Takes the ids the controller gave to ADDs registered by other processors.
        /// </summary>
        public virtual void updateErrorKeyFromControllerToLocalMap(ADMap<string, long?> addNameToId)
        {
            foreach (string addName in addNameToId.Keys)
            {
                long? id = addNameToId.get(addName);
                if (id.HasValue)
                {
                    // Stores the ADD name as a registered key with a count of zero, so no
                    // occurrences are added for it here.
                    registeredErrorRegistry.put(addName, id.Value, 0);
                    // Maps an error key only if addKeyToErrorMapping named one for this ADD name
                    // first; otherwise nothing is mapped.
                    registeredErrorRegistry.mapNameToId(addName, id.Value);
                    // An id handed out again is no longer suppressed in reportMetrics.
                    purgedApplicationDiagnosticData.remove(id.Value);
                }
            }
        }

        public virtual void queueErrorObjectForStackTraceRegistration(IErrorObject errorObject)
        {
            // Only throwable errors produce a stack trace ADD; other errors are ignored here.
            IThrowableErrorObject throwableErrorObject = errorObject as IThrowableErrorObject;
            if (throwableErrorObject == null)
            {
                return;
            }
            StackTraceErrorObject stackTraceErrorObject = stackTraceErrorObjectFactory.create(throwableErrorObject);
            // The stack trace object has its own unique key, which is registered separately from
            // the error's key under the STACK_TRACE type.
            long? id = registeredErrorRegistry.getId(stackTraceErrorObject.getUniqueKeyString());
            if (id.HasValue)
            {
                stackTraceErrorObject.setId(id.Value);
                return;
            }
            // Subject to the same pending cap as errors, so stack traces and errors compete for
            // the same slots.
            if (!isAgentErrorRegistrationLimitReached())
            {
                unregisteredErrorRegistry.add(stackTraceErrorObject, ApplicationDiagnosticDataType.STACK_TRACE);
            }
        }

        public virtual ADConcurrentHashMap<int, ADLong> getAddIdForErrorCodes()
        {
            // Returns the registry's live concurrent map itself, so the caller sees later
            // additions and removals.
            return registeredErrorRegistry.getAddIdForErrorCodes();
        }

        /// <summary>
        /// The id of the ADD registered for an HTTP error code; 0 while there is none.
        /// </summary>
        public virtual long getADDIdForErrorCode(int errorCode)
        {
            ADLong id = registeredErrorRegistry.getAddIdForErrorCodes().get(errorCode);
            // An absent code and an ADLong without a value both give 0.
            return id != null && id.get().HasValue ? id.get().Value : 0L;
        }

        /// <summary>
        /// A new key collecting the URLs that returned the error code, starting its interval now.
        /// </summary>
        public virtual HttpErrorCodeKey getHttpErrorCodeKey(int errorCode)
        {
            // Each call makes a fresh key with an empty URL map, stamped with the current time.
            HttpErrorCodeKey key = new HttpErrorCodeKey(errorCode, new ADConcurrentHashMap<string, IAgentAtomicInteger>(), ClockUtils.getCurrentTime());
            key.setAddid(getADDIdForErrorCode(errorCode));
            return key;
        }

        /// <summary>
        /// The registered error ADDs: key to controller id.
        /// </summary>
        public virtual ADMap<string, long?> listErrors()
        {
            // A copy: changes to the returned map do not touch the registry.
            return registeredErrorRegistry.list();
        }

        public virtual void unregisterErrorADDs(ADHashSet<long?> addIds)
        {
            // Error and stack trace ids live in one registry, so both kinds are removed the same
            // way.
            unregisterADDs(addIds);
        }

        public virtual void unregisterStacktraceADDs(ADHashSet<long?> addIds)
        {
            unregisterADDs(addIds);
        }

        /// <summary>
        /// ADDs the controller deleted: their errors get registered again the next time they
        /// occur, and counts still held for the old ids are not reported.
        /// </summary>
        private void unregisterADDs(ADHashSet<long?> addIds)
        {
            // A null or empty set does nothing.
            if (addIds == null || addIds.isEmpty())
            {
                return;
            }
            foreach (long? id in addIds)
            {
                // Only an id found among registered keys is marked purged. An id known only
                // through an error key mapping or an error code is still removed from those maps
                // by removeId, but it is not added to the purged set.
                if (id.HasValue && registeredErrorRegistry.removeId(id.Value))
                {
                    // Marking the id purged stops reportMetrics from reporting counts for it until
                    // a registration hands the id out again.
                    purgedApplicationDiagnosticData.add(id.Value);
                    logger.Info($"Error ADD {id} was deleted on the controller; it is registered again when it recurs");
                }
            }
        }

        public virtual void resetCounters()
        {
            // The event counter allows a new batch of events, and
            // isControllerErrorRegistrationLimitReached reports false until the next refused
            // registration.
            eventCounter.reset();
            controllerErrorRegistrationLimitReached = false;
        }

        public virtual void onTransactionMonitorHotDisable()
        {
            // Queued errors, pending errors and unreported counts are dropped, but registered ids
            // are kept, so errors that recur after re-enabling find their ids without registering
            // again.
            errorsToProcessQueue.clear();
            unregisteredErrorRegistry.clear();
            registeredErrorRegistry.clearCounts();
        }

        public virtual void onTransactionMonitorHotEnable()
        {
        }

        public virtual void run()
        {
            try
            {
                // The list is sized from the current count; drainTo takes what the queue holds,
                // and the list grows if more has arrived.
                int queueSize = CollectionHelper.queueSize(errorsToProcessQueue);
                // Registration and reporting still run when nothing is queued, so pending errors
                // are retried every cycle.
                if (queueSize > 0)
                {
                    List<IErrorObject> errors = new List<IErrorObject>(queueSize);
                    errorsToProcessQueue.drainTo(errors);
                    foreach (IErrorObject errorObject in errors)
                    {
                        process(errorObject);
                    }
                }
                // Runs after the drain so errors queued in this cycle are sent to the controller
                // at once. It runs before reporting so counts moved over at registration appear in
                // this cycle's report.
                registerPendingADDs();
                reportMetrics();
            }
            catch (Exception e)
            {
                // Any exception ends this cycle and is logged instead of propagating to the caller
                // of run.
                logger.Error(e, "Error in processing errors");
            }
        }

        private void process(IErrorObject errorObject)
        {
            // Agent internal errors are also counted in the internal metric holder and are then
            // handled like any other error.
            if (errorObject.getType() == ErrorType.AGENT_INTERNAL_ERROR)
            {
                internalErrorMetricHolder.incrementInternalErrorCount(errorObject.getCount());
            }
            string key = errorObject.getUniqueKeyString();
            // Only the unique key is consulted here, not the error key mapping used by getErrorId.
            long? id = registeredErrorRegistry.getId(key);
            if (id.HasValue)
            {
                // The id is set before reporting because both the BT metric and the application
                // event read it.
                errorObject.setId(id.Value);
                // count adds at least one, so an error with a count of 0 still counts once.
                registeredErrorRegistry.count(key, errorObject.getCount());
                reportRegisteredError(errorObject);
            }
            else if (!isAgentErrorRegistrationLimitReached())
            {
                // Once the pending limit is reached, both new keys and further occurrences of keys
                // already pending stop being recorded.
                unregisteredErrorRegistry.add(errorObject, ApplicationDiagnosticDataType.ERROR);
            }
            else if (logger.IsDebugEnabled)
            {
                // Past the limit the error is dropped, and only debug logging records it.
                logger.Debug($"Error ADD registration limit {errorADDRegistrationLimit} reached, not registering {key}");
            }
        }

        private void reportRegisteredError(IErrorObject errorObject)
        {
            // The two checks are independent, so an error can be counted under its BT and also
            // sent as an application event.
            if (errorObject.isTransactionError())
            {
                reportBTErrorMetricForRegisteredError(errorObject);
            }
            if (errorObject.isApplicationErrorEvent())
            {
                sendApplicationErrorEvent(errorObject);
            }
        }

        private void sendApplicationErrorEvent(IErrorObject errorObject)
        {
            // Past 100 events since the last resetCounters, the event is skipped, while the error
            // is still counted in metrics.
            if (!eventCounter.tryIncrement())
            {
                return;
            }
            ADMap<string, string> details = new ADHashMap<string, string>();
            string detail = errorObject.getEventDetail();
            // With no detail the event carries an empty details map.
            if (detail != null)
            {
                // The detail goes under the object's own key, or under "Exception" when that key
                // is null.
                details.put(errorObject.getKeyForEventDetail() ?? "Exception", detail);
            }
            // Carries the controller id set in process, which links the event to the registered
            // ADD.
            AgentEventData appEvent = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.ERROR, EventType.APPLICATION_ERROR, details, errorObject.getEventSummary(), errorObject.getId());
            eventService.addApplicationEvent(appEvent);
        }

        /// <summary>
        /// One occurrence of the registered error under the business transaction it happened in.
        /// </summary>
        public virtual void reportBTErrorMetricForRegisteredError(IErrorObject errorObject)
        {
            IRegisteredBTKey btKey = errorObject.getRegisteredBTKey();
            // An id of 0 or -1 means the ADD is unregistered, so nothing is reported.
            if (btKey == null || errorObject.getId() <= 0)
            {
                return;
            }
            ITransactionMonitor transactionMonitor = tms.get().getTransactionMonitorInstance();
            AgentBusinessTransaction abt;
            // Keys holding remote BT info are looked up by BT id and caller chain among remote
            // registered transactions; the rest are looked up by BT id alone.
            if (btKey.hasRemoteRegisteredBTInfo())
            {
                RegisteredBTInfo info = btKey.getRegisteredBTInfo();
                abt = transactionMonitor.getTransactionRegistry().getRemoteRegistereredTransaction(info.getBtId(), info.getCallerChain());
            }
            else
            {
                abt = transactionMonitor.getBusinessTransaction(btKey.getBtId());
            }
            // A transaction that is not found, or that has no performance data holder, gets no
            // error metric.
            if (abt != null && abt.getPerformanceDataHolder() != null)
            {
                transactionMonitor.getTransactionMetricReporter().reportError(abt, errorObject);
            }
        }

        private void registerPendingADDs()
        {
            // Nothing is sent when there are no pending errors or while controller communication
            // is inactive; pending entries then wait for a later run.
            if (unregisteredErrorRegistry.size() == 0 || !addRegistrationChannel.isControllerCommunicationActive())
            {
                return;
            }
            // Every pending entry is sent each time, including ones sent before and not yet
            // answered, until the controller verifies or refuses it.
            IList<ApplicationDiagnosticData> adds = unregisteredErrorRegistry.getADDsToRegister();
            ADDRegistrationResponse response = addRegistrationChannel.registerWithController(adds, logger);
            ADMap<string, long?> verified = response.getVerifiedRegisteredADDs();
            if (verified != null)
            {
                foreach (string key in verified.Keys)
                {
                    long? id = verified.get(key);
                    // The entry is removed before the id check, so a key verified without an id
                    // leaves pending and must occur again to be resent.
                    UnregisteredErrorRegistry.Entry entry = unregisteredErrorRegistry.remove(key);
                    if (!id.HasValue || entry == null)
                    {
                        continue;
                    }
                    // Occurrences counted while pending move into the registered counts. For
                    // example, an error seen 3 times before registration is reported as 3 under
                    // its new id in this cycle's reportMetrics.
                    registeredErrorRegistry.put(key, id.Value, entry.count);
                    // An id handed out again is no longer suppressed.
                    purgedApplicationDiagnosticData.remove(id.Value);
                    // Only entries with a positive HTTP error code gain an error code mapping,
                    // which getADDIdForErrorCode and getHttpErrorCodeKey then return.
                    if (entry.errorCode > 0)
                    {
                        registeredErrorRegistry.putErrorCode(entry.errorCode, id.Value);
                    }
                }
            }
            IList<string> limited = response.getControllerLimitedADDKeyList();
            if (limited != null && limited.Count > 0)
            {
                // Refused keys are removed from pending and their counts dropped. If such an error
                // occurs again, it becomes pending and is sent again.
                controllerErrorRegistrationLimitReached = true;
                foreach (string key in limited)
                {
                    unregisteredErrorRegistry.remove(key);
                }
                logger.Info($"Controller error registration limit reached; {limited.Count} errors not registered");
            }
        }

        private void reportMetrics()
        {
            // With no transaction monitor the counts are not drained, so they keep adding up until
            // a later run can report them.
            ITransactionMonitor transactionMonitor = tms.get().getTransactionMonitorInstance();
            if (transactionMonitor == null)
            {
                return;
            }
            // Counts are taken and cleared in one step, so each occurrence is reported once.
            foreach (KeyValuePair<long, int> idAndCount in registeredErrorRegistry.drainCounts())
            {
                // Counts for purged ids are drained and discarded, not kept for later.
                if (!purgedApplicationDiagnosticData.contains(idAndCount.Key))
                {
                    transactionMonitor.getApplicationMetricReporter().reportError(idAndCount.Key, idAndCount.Value);
                }
            }
        }

        /// <summary>
        /// Caps the application error events sent between two counter resets (one minute).
        /// </summary>
        public class EventCounter
        {
            internal const int MAX_APPLICATION_ERROR_EVENTS_PER_MINUTE = 100;

            private readonly IAgentAtomicInteger sent = new AgentAtomicIntegerImpl(0);

            internal virtual bool tryIncrement()
            {
                // Example: the 100th call leaves the counter at 100 and returns true. The 101st
                // raises it to 101, which is over the cap, so it is set back to 100 and returns
                // false, keeping the counter from growing while events are refused.
                if (sent.incrementAndGet() > MAX_APPLICATION_ERROR_EVENTS_PER_MINUTE)
                {
                    sent.decrementAndGet();
                    return false;
                }
                return true;
            }

            internal virtual void reset()
            {
                sent.set(0);
            }
        }

        /// <summary>
        /// Errors waiting for the controller to register their ADD, by unique key, with the
        /// occurrences seen meanwhile.
        /// </summary>
        public class UnregisteredErrorRegistry
        {
            /// <summary>
            /// count is changed only under the registry lock. errorCode is the code of the first
            /// occurrence, and registerPendingADDs treats 0 or less as no code.
            /// </summary>
            internal sealed class Entry
            {
                internal readonly ApplicationDiagnosticData add;
                internal readonly int errorCode;
                internal int count;

                internal Entry(ApplicationDiagnosticData add, int errorCode)
                {
                    this.add = add;
                    this.errorCode = errorCode;
                }
            }

            private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

            internal virtual void add(IErrorObject errorObject, ApplicationDiagnosticDataType type)
            {
                string key = errorObject.getUniqueKeyString();
                lock (entries)
                {
                    Entry entry;
                    // The ADD is built from the first occurrence only. Later occurrences with the
                    // same key add to its count but do not change its name or summary.
                    if (!entries.TryGetValue(key, out entry))
                    {
                        ApplicationDiagnosticData add = ADDs.createAppDiagnosticData(key, errorObject.getDisplayName(), errorObject.getSummaryForADD(), type);
                        entry = new Entry(add, errorObject.getErrorCode());
                        entries[key] = entry;
                    }
                    // Counts of zero or less add one, so each call records at least one
                    // occurrence.
                    entry.count += Math.Max(1, errorObject.getCount());
                }
            }

            internal virtual IList<ApplicationDiagnosticData> getADDsToRegister()
            {
                lock (entries)
                {
                    // Copies under the lock so the caller can send the list while other threads
                    // keep adding entries.
                    List<ApplicationDiagnosticData> adds = new List<ApplicationDiagnosticData>(entries.Count);
                    foreach (Entry entry in entries.Values)
                    {
                        adds.Add(entry.add);
                    }
                    return adds;
                }
            }

            /// <summary>
            /// Returns null when the key is not pending.
            /// </summary>
            internal virtual Entry remove(string key)
            {
                lock (entries)
                {
                    Entry entry;
                    if (entries.TryGetValue(key, out entry))
                    {
                        entries.Remove(key);
                    }
                    return entry;
                }
            }

            internal virtual int size()
            {
                lock (entries)
                {
                    return entries.Count;
                }
            }

            internal virtual void clear()
            {
                lock (entries)
                {
                    entries.Clear();
                }
            }
        }

        /// <summary>
        /// The error ADDs the controller registered: key to id, the occurrences counted since the
        /// last report, the ids of HTTP error codes, and the error keys of ADDs other processors
        /// register by name.
        /// </summary>
        public class RegisteredErrorRegistry
        {
            /// <summary>
            /// ids and counts are both guarded by the lock on ids; the concurrent maps below are
            /// used without that lock.
            /// </summary>
            private readonly Dictionary<string, long> ids = new Dictionary<string, long>();
            /// <summary>
            /// Counts are keyed by id, not by key, so several keys sharing an id add into one
            /// count.
            /// </summary>
            private readonly Dictionary<long, int> counts = new Dictionary<long, int>();
            private readonly ADConcurrentHashMap<int, ADLong> addIdForErrorCodes = new ADConcurrentHashMap<int, ADLong>();
            private readonly ADConcurrentHashMap<string, ErrorKey> namedErrorKeys = new ADConcurrentHashMap<string, ErrorKey>();
            private readonly ADConcurrentHashMap<ErrorKey, ADLong> errorKeyIds = new ADConcurrentHashMap<ErrorKey, ADLong>();

            internal virtual long? getId(string key)
            {
                lock (ids)
                {
                    long id;
                    // A null key returns null instead of reaching the Dictionary, whose lookup
                    // throws on a null key.
                    return key != null && ids.TryGetValue(key, out id) ? id : (long?) null;
                }
            }

            internal virtual long? getId(ErrorKey errorKey)
            {
                // A null or unmapped error key gives null.
                ADLong id = errorKey != null ? errorKeyIds.get(errorKey) : null;
                return id != null ? id.get() : null;
            }

            internal virtual void mapName(string addName, ErrorKey errorKey)
            {
                namedErrorKeys.put(addName, errorKey);
            }

            /// <summary>
            /// Errors whose key is the one named for the ADD take its id.
            /// </summary>
            internal virtual void mapNameToId(string addName, long id)
            {
                ErrorKey errorKey = namedErrorKeys.get(addName);
                if (errorKey != null)
                {
                    errorKeyIds.put(errorKey, new ADLong(id));
                }
            }

            internal virtual void put(string key, long id, int count)
            {
                lock (ids)
                {
                    // Overwrites any earlier id for the key. A count of zero, as from
                    // updateErrorKeyFromControllerToLocalMap, leaves no count entry.
                    ids[key] = id;
                    if (count > 0)
                    {
                        int current;
                        counts.TryGetValue(id, out current);
                        counts[id] = current + count;
                    }
                }
            }

            internal virtual void putErrorCode(int errorCode, long id)
            {
                addIdForErrorCodes.put(errorCode, new ADLong(id));
            }

            internal virtual void count(string key, int occurrences)
            {
                lock (ids)
                {
                    long id;
                    // Keys without an id are ignored, so occurrences are only counted once the key
                    // is registered.
                    if (ids.TryGetValue(key, out id))
                    {
                        int current;
                        counts.TryGetValue(id, out current);
                        counts[id] = current + Math.Max(1, occurrences);
                    }
                }
            }

            internal virtual List<KeyValuePair<long, int>> drainCounts()
            {
                lock (ids)
                {
                    // Copying and clearing happen under one lock, so an increment lands either in
                    // this batch or in the next.
                    List<KeyValuePair<long, int>> drained = new List<KeyValuePair<long, int>>(counts);
                    counts.Clear();
                    return drained;
                }
            }

            internal virtual void clearCounts()
            {
                lock (ids)
                {
                    counts.Clear();
                }
            }

            internal virtual bool removeId(long id)
            {
                bool removed = false;
                lock (ids)
                {
                    // Iterates over a copy of the keys, since removing from a Dictionary while
                    // enumerating it throws. Every key mapped to the id is removed.
                    foreach (string key in new List<string>(ids.Keys))
                    {
                        if (ids[key] == id)
                        {
                            ids.Remove(key);
                            removed = true;
                        }
                    }
                    // Counts held for the id are discarded under the same lock.
                    counts.Remove(id);
                }
                // The error key and error code maps are scanned without the lock, and every entry
                // pointing at the id is removed.
                foreach (ErrorKey errorKey in new List<ErrorKey>(errorKeyIds.Keys))
                {
                    ADLong keyId = errorKeyIds.get(errorKey);
                    if (keyId != null && keyId.get() == id)
                    {
                        errorKeyIds.remove(errorKey);
                    }
                }
                foreach (int errorCode in new List<int>(addIdForErrorCodes.Keys))
                {
                    ADLong codeId = addIdForErrorCodes.get(errorCode);
                    if (codeId != null && codeId.get() == id)
                    {
                        addIdForErrorCodes.remove(errorCode);
                    }
                }
                // True only if a registered key had the id; removals from the other two maps do
                // not affect the result.
                return removed;
            }

            internal virtual ADConcurrentHashMap<int, ADLong> getAddIdForErrorCodes()
            {
                return addIdForErrorCodes;
            }

            internal virtual ADMap<string, long?> list()
            {
                // The copy is built under the lock, so it matches the id map at a single moment.
                ADMap<string, long?> list = new ADHashMap<string, long?>();
                lock (ids)
                {
                    foreach (KeyValuePair<string, long> entry in ids)
                    {
                        list.put(entry.Key, entry.Value);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Ids of error ADDs the controller deleted, until an ADD gets the id again.
        /// </summary>
        public class PurgedApplicationDiagnosticData
        {
            /// <summary>
            /// Used as a set: only the presence of an id matters, and the stored value is always
            /// true.
            /// </summary>
            private readonly ADConcurrentHashMap<long, bool> purgedIds = new ADConcurrentHashMap<long, bool>();

            internal virtual void add(long id)
            {
                purgedIds.put(id, true);
            }

            internal virtual void remove(long id)
            {
                // Called whenever a registration hands the id out again.
                purgedIds.remove(id);
            }

            internal virtual bool contains(long id)
            {
                return purgedIds.containsKey(id);
            }
        }
    }
}
