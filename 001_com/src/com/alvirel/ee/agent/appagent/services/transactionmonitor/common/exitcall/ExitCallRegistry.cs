/*
 * Tracks each backend this node calls through its states: waiting to be sent, sent, registered
 * unresolved, resolved to a component, or resolved but marked to be unresolved. Lookups try the
 * string caches first, then the resolved, unresolved and to-be-unresolved maps, and unknown calls
 * go to checkOverflowAndReportDiscoveredBackend. A registration round trip is
 * getBackendsToRegister with markAsSent true, then registerBackends with the answer, then
 * onBackendRegistrationResponseReceived, which re-queues whatever is still in the sent map.
 * setAgentExitInfo applies resolution results and always ends by clearing the caches. Every map is
 * concurrent or copy-on-write, so no method takes a lock.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using EventHandler = com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.federation.exitcall;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
    /// <summary>
    /// The backends this node calls. A backend seen for the first time waits here until a BT
    /// registration request carries it to the controller; the id the controller gives it makes it
    /// a registered (unresolved) backend, and the resolution strategies later tell which tier,
    /// application or federated application serves it. Lookups by the resolver's cacheable string
    /// are cached. The registry also collects the unresolved backend ids this node found itself to
    /// be the target of (self resolution) until the controller confirms them.
    /// </summary>
    public class ExitCallRegistry
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ExitCallRegistry");

        /// <summary>
        /// The most backends (registered or waiting) a node keeps; calls to further backends count
        /// against one overflow backend per exit type.
        /// </summary>
        internal const int MAX_BACKENDS = 1000;

        /// <summary>
        /// An unresolved backend id is offered for self resolution at most once per interval.
        /// </summary>
        internal const long RESOLVE_ATTEMPT_INTERVAL_MILLIS = 5 * 60 * 1000L;

        internal const string UNREGISTERED_OVERFLOW = "AD Unregistered Overflow";

        private readonly EventHandler eventHandler;
        private readonly IConfigManager configManager;
        private readonly BTOverflowCounter btOverflowCounter;

        /// <summary>
        /// Discovered backends not yet sent, mapped to their cacheable string (empty when none was
        /// given).
        /// </summary>
        private readonly ADConcurrentHashMap<ExitCallInfo, string> backendsToRegister = new ADConcurrentHashMap<ExitCallInfo, string>();
        /// <summary>
        /// Sent and waiting for the controller's answer; each entry keeps its cacheable string so
        /// it can be moved back to backendsToRegister unchanged.
        /// </summary>
        private readonly ADConcurrentHashMap<ExitCallInfo, string> backendsSentForRegistration = new ADConcurrentHashMap<ExitCallInfo, string>();
        /// <summary>
        /// Registered backends that no component serves, keyed by call; each value carries only the
        /// backend id.
        /// </summary>
        private readonly CopyOnWriteMap<ExitCallInfo, AExitComponent> unresolvedBackends = new CopyOnWriteMap<ExitCallInfo, AExitComponent>();
        private readonly CopyOnWriteMap<ExitCallInfo, AExitComponent> resolvedExitCallVsExitComponent = new CopyOnWriteMap<ExitCallInfo, AExitComponent>();
        /// <summary>
        /// Calls resolved before that a resolution now marks to be unresolved; setAgentExitInfo
        /// moves calls between this map and resolvedExitCallVsExitComponent.
        /// </summary>
        private readonly CopyOnWriteMap<ExitCallInfo, AExitComponent> resolvedExitCallVsExitComponentToBeUnresolved = new CopyOnWriteMap<ExitCallInfo, AExitComponent>();
        /// <summary>
        /// Backend id to the tracker of what it resolved to, filled by registerBackends and
        /// setAgentExitInfo.
        /// </summary>
        private readonly CopyOnWriteMap<ADLong, ExitTracker> exitIdVsExitTracker = new CopyOnWriteMap<ADLong, ExitTracker>();

        /// <summary>
        /// The three caches are filled only through the cache methods and are always emptied
        /// together by clearLocalCaches.
        /// </summary>
        private readonly ADConcurrentHashMap<string, AExitComponent> cachedComponentResolutions = new ADConcurrentHashMap<string, AExitComponent>();
        private readonly ADConcurrentHashMap<string, AExitComponent> cachedBackendCallResolutions = new ADConcurrentHashMap<string, AExitComponent>();
        private readonly ADConcurrentHashMap<string, AExitComponent> cachedComponentToBeUnresolvedResolutions = new ADConcurrentHashMap<string, AExitComponent>();

        /// <summary>
        /// Used as sets: only the keys matter, each value is always true.
        /// </summary>
        private readonly ADConcurrentHashMap<long, bool> pendingSelfBackendResolutions = new ADConcurrentHashMap<long, bool>();
        private readonly ADConcurrentHashMap<long, bool> registeredSelfBackendResolutions = new ADConcurrentHashMap<long, bool>();
        private readonly ADConcurrentHashMap<FederatedUnresolvedBackendKey, bool> pendingSelfFederatedBackendResolutions = new ADConcurrentHashMap<FederatedUnresolvedBackendKey, bool>();
        private readonly ADConcurrentHashMap<FederatedUnresolvedBackendKey, bool> registeredSelfFederatedBackendResolutions = new ADConcurrentHashMap<FederatedUnresolvedBackendKey, bool>();
        /// <summary>
        /// Backend id to the clock time of its last resolve attempt, as read by
        /// isOkayToResolveBackend.
        /// </summary>
        private readonly ADConcurrentHashMap<ADLong, long> resolveAttempts = new ADConcurrentHashMap<ADLong, long>();

        /// <summary>
        /// Per exit type (and subtype) the id of its overflow backend, or UNREGISTERED_OVERFLOW
        /// until the controller registers it.
        /// </summary>
        private readonly ADConcurrentHashMap<string, string> overflowBackendIds = new ADConcurrentHashMap<string, string>();

        private volatile bool backendLimitReported;
        /// <summary>
        /// Read and written only through Interlocked, so the 64-bit value is never seen half
        /// written, even in a 32-bit process.
        /// </summary>
        private long controllerConfigTimestamp;

        public ExitCallRegistry(EventHandler eventHandler, AgentEventChannel agentEventChannel, IConfigManager configManager, BTOverflowCounter btOverflowCounter)
        {
            this.eventHandler = eventHandler;
            this.configManager = configManager;
            this.btOverflowCounter = btOverflowCounter;
        }

        public virtual AExitComponent getCachedResolvedComponent(string cacheableBackendInfo)
        {
            return cachedComponentResolutions.get(cacheableBackendInfo);
        }

        public virtual AExitComponent getCachedResolvedBackendCall(string cacheableBackendInfo)
        {
            return cachedBackendCallResolutions.get(cacheableBackendInfo);
        }

        public virtual AExitComponent getCachedResolvedComponentToBeUnresolved(string cacheableBackendInfo)
        {
            return cachedComponentToBeUnresolvedResolutions.get(cacheableBackendInfo);
        }

        public virtual void cacheComponentResolutionMapping(string cacheableBackendInfo, AExitComponent component)
        {
            cachedComponentResolutions.put(cacheableBackendInfo, component);
        }

        public virtual void cacheBackendCallResolutionMapping(string cacheableBackendInfo, AExitComponent backend)
        {
            cachedBackendCallResolutions.put(cacheableBackendInfo, backend);
        }

        public virtual void cacheResolvedComponentToBeUnresolvedMapping(string cacheableBackendInfo, AExitComponent backend)
        {
            cachedComponentToBeUnresolvedResolutions.put(cacheableBackendInfo, backend);
        }

        /// <summary>
        /// The resolved call's component (tier, foreign or federated application).
        /// </summary>
        public virtual AExitComponent getExitComponent(ExitCallInfo exitCallInfo)
        {
            return resolvedExitCallVsExitComponent.get(exitCallInfo);
        }

        /// <summary>
        /// The registered backend of a call no component serves (yet).
        /// </summary>
        public virtual AExitComponent getBackendCallID(ExitCallInfo exitCallInfo)
        {
            return unresolvedBackends.get(exitCallInfo);
        }

        public virtual AExitComponent getExitComponentToBeUnresolved(ExitCallInfo exitCallInfo)
        {
            return resolvedExitCallVsExitComponentToBeUnresolved.get(exitCallInfo);
        }

        /// <summary>
        /// Forget what the cacheable strings resolved to, so calls are looked up again (after the
        /// discovery rules or the resolutions changed).
        /// </summary>
        public virtual void clearLocalCaches()
        {
            cachedComponentResolutions.clear();
            cachedBackendCallResolutions.clear();
            cachedComponentToBeUnresolvedResolutions.clear();
        }

        /// <summary>
        /// A call to a backend the registry does not know: it waits for registration, unless the
        /// node already knows the most backends it may, in which case the call counts against
        /// the overflow backend of its exit type.
        /// </summary>
        public virtual void checkOverflowAndReportDiscoveredBackend(ExitCallInfo exitCallInfo, string cacheableBackendInfo)
        {
            // Only the waiting and sent maps are checked here, so a call already waiting or sent
            // is neither queued again nor counted as overflow.
            if (backendsToRegister.containsKey(exitCallInfo) || backendsSentForRegistration.containsKey(exitCallInfo))
            {
                return;
            }
            // To-be-unresolved calls are not counted. With 600 resolved, 390 unresolved and 9
            // waiting, known is 999, so this backend is still queued and the next new one
            // overflows.
            int known = backendsToRegister.Count + backendsSentForRegistration.Count + unresolvedBackends.Count + resolvedExitCallVsExitComponent.Count;
            if (known < MAX_BACKENDS)
            {
                // Two threads that pass the check together both reach this line; putIfAbsent keeps
                // the first one's string.
                backendsToRegister.putIfAbsent(exitCallInfo, cacheableBackendInfo ?? "");
                return;
            }
            btOverflowCounter.reportBackendOverflow(cacheableBackendInfo, exitCallInfo);
            // The call carries its type's overflow id, which stays UNREGISTERED_OVERFLOW until the
            // controller has registered that overflow backend.
            exitCallInfo.setOverflowBackend(overflowBackendFor(exitCallInfo));
            // The warning and the error event go out once per registry; nothing in this class
            // resets the flag.
            if (!backendLimitReported)
            {
                backendLimitReported = true;
                logger.Warn($"Backend limit {MAX_BACKENDS} reached, further backends are reported as overflow");
                eventHandler.publishErrorEvent($"Backend limit of {MAX_BACKENDS} reached on this node; calls to further backends are reported under one overflow backend per exit type", new ADHashMap<string, string>(), false);
            }
        }

        private string overflowBackendFor(ExitCallInfo exitCallInfo)
        {
            // The key is the subtype when there is one, else the exit type as text, so each
            // subtype gets its own overflow backend.
            string type = exitCallInfo.getExitPointSubtype() ?? Convert.ToString(exitCallInfo.getExitPointType());
            string id = overflowBackendIds.get(type);
            if (id != null)
            {
                return id;
            }
            // Only the thread whose putIfAbsent wins queues the overflow backend, so it is queued
            // once per key even under races, and the placeholder keeps later calls from reaching
            // this branch.
            if (overflowBackendIds.putIfAbsent(type, UNREGISTERED_OVERFLOW) == null)
            {
                ADMap<string, string> properties = new ADHashMap<string, string>();
                // The property key is the prefix followed by the type key; registerOverflowBackend
                // later strips the prefix to learn which key gets the id.
                properties.put(UnresolvedBackendCallInfo.OVERFLOW_BACKEND_IDENTIFYING_PROP_KEY_PREFIX + type, UnresolvedBackendCallInfo.OVERFLOW_BACKEND_IDENTIFYING_PROP_VALUE);
                ExitCallInfo overflow = new ExitCallInfo(exitCallInfo.getExitPointType(), exitCallInfo.getExitPointSubtype(), properties);
                overflow.setDisplayName(UnresolvedBackendCallInfo.OVERFLOW_BACKEND_IDENTIFYING_PROP_KEY_PREFIX + type);
                // Put straight into the waiting map, outside the MAX_BACKENDS check, so the
                // overflow backend is registered even when the limit is full.
                backendsToRegister.put(overflow, type);
            }
            return UNREGISTERED_OVERFLOW;
        }

        public virtual bool hasBackendsToRegister()
        {
            return !backendsToRegister.isADCHMEmpty();
        }

        /// <summary>
        /// The waiting backends as the registration request carries them. Marking them sent keeps
        /// them out of further requests until the controller has answered.
        /// </summary>
        public virtual IList<UnresolvedBackendCallInfo> getBackendsToRegister(bool markAsSent)
        {
            List<UnresolvedBackendCallInfo> toRegister = new List<UnresolvedBackendCallInfo>();
            long applicationId;
            // If the application id is not a number, TryParse leaves 0.
            long.TryParse(configManager.getIConfigChannel().getApplicationID(), out applicationId);
            // Loops over a copy of the keys, so entries can be removed while marking them sent;
            // backends added meanwhile wait for the next request.
            foreach (ExitCallInfo exitCallInfo in new List<ExitCallInfo>(backendsToRegister.Keys))
            {
                NodeResolutionInfo resolutionInfo = new NodeResolutionInfo(exitCallInfo.getExitPointType(), exitCallInfo.getExitPointSubtype(), NameValuePair.convertMap(exitCallInfo.getIdentifyingProperties()));
                UnresolvedBackendCallInfo callInfo = new UnresolvedBackendCallInfo(resolutionInfo, applicationId);
                callInfo.setDisplayName(exitCallInfo.getDisplayName());
                toRegister.Add(callInfo);
                if (markAsSent)
                {
                    // If another thread removed the entry first, remove returns null and nothing
                    // goes to the sent map, though the backend is still in this request's list.
                    string cacheableBackendInfo = backendsToRegister.remove(exitCallInfo);
                    if (cacheableBackendInfo != null)
                    {
                        backendsSentForRegistration.put(exitCallInfo, cacheableBackendInfo);
                    }
                }
            }
            return toRegister;
        }

        /// <summary>
        /// Backends the controller registered: a backend it already resolved to a tier or an
        /// application is resolved here too, the others are registered unresolved.
        /// </summary>
        public virtual void registerBackends(ICollection<UnresolvedBackendCallInfo> registeredBackends)
        {
            foreach (UnresolvedBackendCallInfo backend in registeredBackends)
            {
                NodeResolutionInfo resolutionInfo = backend.getResolutionInfo();
                // Answers without a positive id or without resolution info are skipped, and their
                // calls stay waiting or sent.
                if (backend.getId() <= 0 || resolutionInfo == null)
                {
                    continue;
                }
                // The key is rebuilt from the answer's resolution info rather than taken from the
                // sent map.
                ExitCallInfo exitCallInfo = toExitCallInfo(resolutionInfo);
                exitCallInfo.setDisplayName(backend.getDisplayName());
                backendsToRegister.remove(exitCallInfo);
                backendsSentForRegistration.remove(exitCallInfo);
                ADLong backendId = new ADLong(backend.getId());
                // Runs for every registered backend, but records an id only for overflow backends,
                // which carry the prefixed property.
                registerOverflowBackend(exitCallInfo, backend.getId());
                // A component id wins over a destination application id, and with neither the
                // backend is registered unresolved. With component 12 and application 0 the call
                // resolves to ExitComponent(12, backend id) with a tracker for 12.
                if (backend.getApplicationComponentId() > 0)
                {
                    ADLong componentId = new ADLong(backend.getApplicationComponentId());
                    resolvedExitCallVsExitComponent.put(exitCallInfo, new ExitComponent(componentId, backendId));
                    exitIdVsExitTracker.put(backendId, new ExitTracker(componentId, false));
                }
                else if (backend.getDestinationApplicationId() > 0)
                {
                    ADLong applicationId = new ADLong(backend.getDestinationApplicationId());
                    // The foreign application component gets the application id as text, and its
                    // tracker is flagged true.
                    resolvedExitCallVsExitComponent.put(exitCallInfo, new ExitForeignAppComponent(applicationId.ToString(), backendId));
                    exitIdVsExitTracker.put(backendId, new ExitTracker(applicationId, true));
                }
                else
                {
                    unresolvedBackends.put(exitCallInfo, new ExitComponent(backendId));
                }
            }
        }

        private void registerOverflowBackend(ExitCallInfo exitCallInfo, long backendId)
        {
            ADMap<string, string> properties = exitCallInfo.getIdentifyingProperties();
            if (properties == null)
            {
                return;
            }
            foreach (string key in properties.Keys)
            {
                if (key.StartsWith(UnresolvedBackendCallInfo.OVERFLOW_BACKEND_IDENTIFYING_PROP_KEY_PREFIX, StringComparison.Ordinal))
                {
                    // The id is stored under the type key after the prefix, replacing
                    // UNREGISTERED_OVERFLOW, so later overflow calls of that type carry the real
                    // id.
                    overflowBackendIds.put(key.Substring(UnresolvedBackendCallInfo.OVERFLOW_BACKEND_IDENTIFYING_PROP_KEY_PREFIX.Length), Convert.ToString(backendId));
                }
            }
        }

        /// <summary>
        /// Backends the controller reports as registered before this node asked (from the
        /// configuration): known from now on, none of them waits for registration.
        /// </summary>
        public virtual void processAlreadyRegisteredBackends(ADMap<long?, NodeResolutionInfo> unresolvedBackendIdVsNodeResolutionInfo)
        {
            if (unresolvedBackendIdVsNodeResolutionInfo == null)
            {
                return;
            }
            foreach (long? backendId in unresolvedBackendIdVsNodeResolutionInfo.Keys)
            {
                NodeResolutionInfo resolutionInfo = unresolvedBackendIdVsNodeResolutionInfo.get(backendId);
                if (!backendId.HasValue || resolutionInfo == null)
                {
                    continue;
                }
                ExitCallInfo exitCallInfo = toExitCallInfo(resolutionInfo);
                backendsToRegister.remove(exitCallInfo);
                backendsSentForRegistration.remove(exitCallInfo);
                // A call that is already resolved stays resolved; only an unknown or unresolved
                // call is recorded under this id.
                if (!resolvedExitCallVsExitComponent.containsKey(exitCallInfo))
                {
                    unresolvedBackends.put(exitCallInfo, new ExitComponent(new ADLong(backendId)));
                }
            }
        }

        private static ExitCallInfo toExitCallInfo(NodeResolutionInfo resolutionInfo)
        {
            ExitCallInfo exitCallInfo = new ExitCallInfo(resolutionInfo.getExitPointType(), NameValuePair.convertNameValuePairsToMap(resolutionInfo.getProperties()));
            exitCallInfo.setExitPointSubtype(resolutionInfo.getExitPointSubtype());
            return exitCallInfo;
        }

        /// <summary>
        /// Backends sent but not registered in the answer wait for the next request again.
        /// </summary>
        public virtual void onBackendRegistrationResponseReceived()
        {
            // Must run after registerBackends for the same answer, because everything still in the
            // sent map at this point counts as not registered.
            foreach (ExitCallInfo exitCallInfo in new List<ExitCallInfo>(backendsSentForRegistration.Keys))
            {
                string cacheableBackendInfo = backendsSentForRegistration.remove(exitCallInfo);
                // A call registered or resolved in the meantime is not queued again, and
                // putIfAbsent keeps the string of a newer discovery.
                if (cacheableBackendInfo != null && !unresolvedBackends.containsKey(exitCallInfo) && !resolvedExitCallVsExitComponent.containsKey(exitCallInfo))
                {
                    backendsToRegister.putIfAbsent(exitCallInfo, cacheableBackendInfo);
                }
            }
        }

        /// <summary>
        /// This node received a call on an unresolved backend id: it asks the controller to
        /// resolve the backend to its own tier, unless that was already confirmed.
        /// </summary>
        public virtual void reportSelfAsBackendTarget(long unresolvedBackendId)
        {
            // An id that is already confirmed is not asked for again; the forced variant skips
            // this check.
            if (!registeredSelfBackendResolutions.containsKey(unresolvedBackendId))
            {
                reportSelfAsBackendTargetForced(unresolvedBackendId);
            }
        }

        public virtual void reportSelfAsBackendTargetForced(long? unresolvedBackendId)
        {
            // Only positive ids are kept; null, zero and negative ids are ignored.
            if (unresolvedBackendId.HasValue && unresolvedBackendId.Value > 0)
            {
                pendingSelfBackendResolutions.putIfAbsent(unresolvedBackendId.Value, true);
            }
        }

        public virtual void reportSelfAsFederatedBackendTargetForced(long? unresolvedBackendId, string upstreamAcctGuid, string upstreamAppId)
        {
            if (unresolvedBackendId.HasValue && unresolvedBackendId.Value > 0)
            {
                pendingSelfFederatedBackendResolutions.putIfAbsent(new FederatedUnresolvedBackendKey(unresolvedBackendId, upstreamAcctGuid, upstreamAppId), true);
            }
        }

        public virtual bool isAlreadyPendingSelfBackendResolution(ADLong unresolvedBackendId)
        {
            long? id = unresolvedBackendId.get();
            return id.HasValue && pendingSelfBackendResolutions.containsKey(id.Value);
        }

        public virtual bool isAlreadyPendingSelfFederatedBackendResolution(ADLong unresolvedBackendId, string upstreamAcctGuid, string upstreamAppId)
        {
            return pendingSelfFederatedBackendResolutions.containsKey(new FederatedUnresolvedBackendKey(unresolvedBackendId.get(), upstreamAcctGuid, upstreamAppId));
        }

        public virtual bool isOkayToResolveBackend(ADLong unresolvedBackendId)
        {
            // An id never tried may be tried at once; otherwise 300,000 ms must have passed, so an
            // attempt marked at time 1,000,000 allows the next at 1,300,000 or later.
            if (!resolveAttempts.containsKey(unresolvedBackendId))
            {
                return true;
            }
            return ClockUtils.getCurrentTime() - resolveAttempts.get(unresolvedBackendId) >= RESOLVE_ATTEMPT_INTERVAL_MILLIS;
        }

        public virtual void markExitResolveAttempt(ADLong unresolvedBackendId)
        {
            resolveAttempts.put(unresolvedBackendId, ClockUtils.getCurrentTime());
        }

        public virtual ICollection<long?> getPendingSelfBackendResolutions()
        {
            List<long?> pending = new List<long?>();
            // Copies the keys into a new list, so later changes to the map do not reach the
            // caller.
            foreach (long id in pendingSelfBackendResolutions.Keys)
            {
                pending.Add(id);
            }
            return pending;
        }

        public virtual ICollection<FederatedUnresolvedBackendKey> getPendingSelfFederatedBackendResolutions()
        {
            return new List<FederatedUnresolvedBackendKey>(pendingSelfFederatedBackendResolutions.Keys);
        }

        /// <summary>
        /// The controller took the self resolution the request carried.
        /// </summary>
        public virtual void registerSelfBackendResolution(long? unresolvedBackendId)
        {
            if (unresolvedBackendId.HasValue)
            {
                // Moved from pending to confirmed, so reportSelfAsBackendTarget stops adding it
                // again.
                pendingSelfBackendResolutions.remove(unresolvedBackendId.Value);
                registeredSelfBackendResolutions.put(unresolvedBackendId.Value, true);
            }
        }

        public virtual void registerFederatedSelfBackendResolution(long? unresolvedBackendId, string upstreamAcctGuid, string upstreamAppId)
        {
            // Built from the same three values as in reportSelfAsFederatedBackendTargetForced, so
            // removal finds the entry only if all three match.
            FederatedUnresolvedBackendKey key = new FederatedUnresolvedBackendKey(unresolvedBackendId, upstreamAcctGuid, upstreamAppId);
            pendingSelfFederatedBackendResolutions.remove(key);
            registeredSelfFederatedBackendResolutions.put(key, true);
        }

        public virtual long getControllerConfigTimestamp()
        {
            return System.Threading.Interlocked.Read(ref controllerConfigTimestamp);
        }

        public virtual void setControllerConfigTimestamp(long timestamp)
        {
            System.Threading.Interlocked.Exchange(ref controllerConfigTimestamp, timestamp);
        }

        /// <summary>
        /// The ids of all registered backends, resolved or not.
        /// </summary>
        public virtual long[] getKnownBackendIds()
        {
            List<long> ids = new List<long>();
            // To-be-unresolved calls are left out, and an id shared by several calls appears once.
            foreach (AExitComponent component in unresolvedBackends.values())
            {
                addBackendId(ids, component);
            }
            foreach (AExitComponent component in resolvedExitCallVsExitComponent.values())
            {
                addBackendId(ids, component);
            }
            return ids.ToArray();
        }

        private static void addBackendId(List<long> ids, AExitComponent component)
        {
            ADLong backendId = component.getBackendId();
            // Components without a backend id, or whose id holds no value, are skipped.
            if (backendId != null && backendId.get().HasValue && !ids.Contains(backendId.get().Value))
            {
                ids.Add(backendId.get().Value);
            }
        }

        public virtual ExitTracker getExitTracker(ADLong exitId)
        {
            return exitIdVsExitTracker.get(exitId);
        }

        /// <summary>
        /// The id of the tier (or application) the backend resolved to; null while unresolved.
        /// </summary>
        public virtual string getComponentId(ADLong exitId)
        {
            ExitTracker tracker = exitIdVsExitTracker.get(exitId);
            return tracker != null && tracker.getComponentId() != null ? tracker.getComponentId().ToString() : null;
        }

        public virtual ADMap<ExitCallInfo, AExitComponent> getUnresolvedBackendMap()
        {
            // Hands out the live map, not a copy.
            return unresolvedBackends;
        }

        internal virtual CopyOnWriteMap<ExitCallInfo, AExitComponent> getResolvedExitCallVsExitComponent()
        {
            return resolvedExitCallVsExitComponent;
        }

        /// <summary>
        /// Applies what a resolution strategy made of the controller's answer: deleted backends
        /// go, resolved calls move from the unresolved backends to their components, the exit
        /// trackers and the confirmed self resolutions are taken over, and the cached lookups are
        /// dropped.
        /// </summary>
        public virtual void setAgentExitInfo(AgentExitInfo agentExitInfo)
        {
            if (agentExitInfo == null)
            {
                return;
            }
            // Deletions come first, so a backend that is deleted and also resolved in one update
            // ends up resolved.
            foreach (long? removed in agentExitInfo.getBackendsToRemove())
            {
                if (removed.HasValue)
                {
                    removeBackend(new ADLong(removed));
                }
            }
            ResolvedExitInfo resolved = agentExitInfo.getResolvedExitInfo();
            if (resolved != null)
            {
                // Calls that are now resolved leave the unresolved map before the resolved ones
                // are put in.
                foreach (ExitCallInfo exitCallInfo in resolved.getPreviouslyUnresolvedExitCallInfoSet())
                {
                    unresolvedBackends.remove(exitCallInfo);
                }
                foreach (ExitCallInfo exitCallInfo in resolved.getResolvedExitCallVsExitComponent().Keys)
                {
                    resolvedExitCallVsExitComponentToBeUnresolved.remove(exitCallInfo);
                    resolvedExitCallVsExitComponent.put(exitCallInfo, resolved.getResolvedExitCallVsExitComponent().get(exitCallInfo));
                }
                foreach (ExitCallInfo exitCallInfo in resolved.getResolvedExitCallVsExitComponentToBeUnresolved().Keys)
                {
                    // A call to be unresolved leaves both the resolved and the unresolved maps.
                    resolvedExitCallVsExitComponent.remove(exitCallInfo);
                    unresolvedBackends.remove(exitCallInfo);
                    resolvedExitCallVsExitComponentToBeUnresolved.put(exitCallInfo, resolved.getResolvedExitCallVsExitComponentToBeUnresolved().get(exitCallInfo));
                }
                // Trackers are merged, replacing those with the same id; only deleted backends
                // lose theirs.
                exitIdVsExitTracker.putAll(resolved.getExitIdVsExitTracker());
                if (resolved.isUseSelfBackendResolutions())
                {
                    // When the answer carries self resolutions, the confirmed set is replaced by
                    // them rather than merged, and each listed id stops being pending.
                    registeredSelfBackendResolutions.clear();
                    foreach (long? id in resolved.getSelfBackendResolutions())
                    {
                        if (id.HasValue)
                        {
                            registeredSelfBackendResolutions.put(id.Value, true);
                            pendingSelfBackendResolutions.remove(id.Value);
                        }
                    }
                }
            }
            // Cached lookups may point at components that just changed, so they are dropped after
            // every non-null update.
            clearLocalCaches();
        }

        private void removeBackend(ADLong backendId)
        {
            removeByBackendId(unresolvedBackends, backendId);
            removeByBackendId(resolvedExitCallVsExitComponent, backendId);
            removeByBackendId(resolvedExitCallVsExitComponentToBeUnresolved, backendId);
            exitIdVsExitTracker.remove(backendId);
            logger.Info($"Backend {backendId} was deleted on the controller");
        }

        private static void removeByBackendId(CopyOnWriteMap<ExitCallInfo, AExitComponent> map, ADLong backendId)
        {
            // Loops over a copy of the keys, so every call mapped to the backend id is removed,
            // not only the first.
            foreach (ExitCallInfo exitCallInfo in new List<ExitCallInfo>(map.Keys))
            {
                AExitComponent component = map.get(exitCallInfo);
                if (component != null && backendId.Equals(component.getBackendId()))
                {
                    map.remove(exitCallInfo);
                }
            }
        }

        /// <summary>
        /// Transaction monitoring turned off: nothing waits for registration or resolution any
        /// more and the cached lookups go.
        /// </summary>
        public virtual void hotDisable()
        {
            // Registered, resolved and confirmed state, the overflow ids and the controller config
            // timestamp are kept.
            backendsToRegister.clear();
            backendsSentForRegistration.clear();
            pendingSelfBackendResolutions.clear();
            pendingSelfFederatedBackendResolutions.clear();
            resolveAttempts.clear();
            clearLocalCaches();
        }
    }
}
