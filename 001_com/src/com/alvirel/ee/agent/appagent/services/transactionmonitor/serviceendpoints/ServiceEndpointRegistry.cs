/*
 * Keeps a bounded, thread-shared registry of service endpoints keyed by unique name, alongside an
 * index from ADD id to endpoint and per-type counters of distinct names that cap how many
 * endpoints of each type are detected. registerServiceEndpoint checks the per-type cap, asks the
 * ADD registrar for an id or queues a request, stores that id on the endpoint and hands it to
 * register, which fills the three maps and the running count. unregisterServiceEndpoint reaches an
 * endpoint only through the id index, then undoes each of those steps and tells the registrar.
 * Node-property setters adjust the limits, and changing either per-type limit clears all registry
 * state through reset.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.counter;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.nullable;
using com.alvirel.ee.util.spi;
using ADDRegistrationInfo = com.alvirel.ee.dexter.reportservice.model.appdiagnostic.ADDRegistrationInfo;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    /**
 * Manages a collection of {@link ServiceEndpoint}s monitored in the pointcut.  The maximum of SERVICE_ENDPOINTS_REGISTRY_LIMIT
 * service end points are allowed.
 *
 * Only one {@link ServiceEndpoint} per unique name can exist in the registry.
 *
 * Each entry point type has a default limit of DEFAULT_MAX_SERVICE_ENDPOINT_PER_ENTRY_TYPE, the async type one of
 * DEFAULT_MAX_SERVICE_ENDPOINT_PER_ASYNC_TYPE.
 *
 * If limit on particular type has reached, no new {@link ServiceEndpoint} of that type will be detected.
 */
    [NodePropertyListener(id = "ServiceEndpointRegistry")]
    public class ServiceEndpointRegistry : IServiceEndpointRegistry
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.serviceendpoints.ServiceEndpointRegistry");

        /// <summary>
        /// Shared by every setter below to log the property key and its new value.
        /// </summary>
        public const string SET_PROPERTY_MSG_STRING = "Setting [{0}] to {1}";
        /// <summary>
        /// The defaults are strings so the same constants can serve as NodeProperty defaultValue
        /// arguments and, through int.Parse, as the initial field values.
        /// </summary>
        public const string DEFAULT_MAX_SERVICE_ENDPOINT_PER_ENTRY_TYPE = "25";
        public const string DEFAULT_MAX_SERVICE_ENDPOINT_PER_ASYNC_TYPE = "40";
        public const string DEFAULT_MAX_SERVICE_ENDPOINT_PER_THREAD = "1";
        public const string DEFAULT_MAX_SERVICE_ENDPOINT_PER_NODE = "100";


        /// <summary>
        /// Capacity given to all three bounded maps built in the constructor.
        /// </summary>
        public const int SERVICE_ENDPOINTS_REGISTRY_LIMIT = 2000;


        /// <summary>
        /// Volatile so a value written by a config setter becomes visible to threads that read it
        /// when checking limits.
        /// </summary>
        private volatile int maxServiceEndpointPerEntryPointType = int.Parse(DEFAULT_MAX_SERVICE_ENDPOINT_PER_ENTRY_TYPE);

        private volatile int maxServiceEndpointPerAsyncType = int.Parse(DEFAULT_MAX_SERVICE_ENDPOINT_PER_ASYNC_TYPE);

        private volatile int maxServiceEndPointsPerThread = int.Parse(DEFAULT_MAX_SERVICE_ENDPOINT_PER_THREAD);

        private volatile int maxServiceEndPointsPerNode = int.Parse(DEFAULT_MAX_SERVICE_ENDPOINT_PER_NODE);

        /// <summary>
        /// Only stored and returned by isAsyncServiceEndpointEnabled; no method of this registry
        /// reads it when deciding whether to register.
        /// </summary>
        private volatile Boolean enableAsyncServiceEndpoint = true;

        /// <summary>
        /// Primary store keyed by unique endpoint name; unlike the two index maps, its bounds
        /// policy is EXCEPTION_IF_BOUND_EXCEEDED rather than a silent failure.
        /// </summary>
        private readonly BoundedConcurrentHashMap<String, ServiceEndpoint> sepRegistry;

        /// <summary>
        /// Raised only when register inserts a new name, lowered only when an endpoint is
        /// unregistered by id, and zeroed by reset.
        /// </summary>
        private IAgentAtomicInteger currentServiceEndpointCount;

        // An indexers which stores ADD id as the key with corresponding ServiceEndpoint instance.
        private readonly BoundedConcurrentHashMap<long?, ServiceEndpoint> addIDIndexer;

        // An indexer which stores perServiceEndpoint type viewWith service names
        private readonly BoundedConcurrentHashMap<ServiceEndpointType, ADUniqueOccurrenceCounter<String>> sepPerTypeCount;

        /// <summary>
        /// Issues ADD ids, queues pending requests and enforces the per-node limit that
        /// registerServiceEndpoint checks through isReachedLimit.
        /// </summary>
        private readonly AbstractADDRegistrar addRegistrar;

        private readonly AgentEventChannel agentEventChannel;

        public ServiceEndpointRegistry(ServiceEndPointADDRegistrar addRegistrar, IConfigManager configManager, AgentEventChannel agentEventChannel, IAgentSchedulerManager schedulerManager)
        {
            this.addRegistrar = addRegistrar;
            this.agentEventChannel = agentEventChannel;
            this.currentServiceEndpointCount = new AgentAtomicIntegerImpl(0);
            // Every map shares the same capacity and scheduler manager; the two string arguments
            // label each map's limit.
            this.sepRegistry = new BoundedConcurrentHashMap<String, ServiceEndpoint>(SERVICE_ENDPOINTS_REGISTRY_LIMIT, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, "TransactionMonitoringService", "ServiceEndpointRegistry-monitoredServiceEndpoints-limit", schedulerManager);
            this.addIDIndexer = new BoundedConcurrentHashMap<long?, ServiceEndpoint>(SERVICE_ENDPOINTS_REGISTRY_LIMIT, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, "TransactionMonitoringService", "ServiceEndpointRegistry-ADD-limit", schedulerManager);
            this.sepPerTypeCount = new BoundedConcurrentHashMap<ServiceEndpointType, ADUniqueOccurrenceCounter<String>>(SERVICE_ENDPOINTS_REGISTRY_LIMIT, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, "TransactionMonitoringService", "ServiceEndpointRegistry-perType-Limit", schedulerManager);
            // Each map is asked to warn once it reaches 80 percent of its capacity.
            Boolean sendWarningOnLimtReached = true;
            this.sepRegistry.setShouldIssue80PercentWarning(sendWarningOnLimtReached);
            this.sepPerTypeCount.setShouldIssue80PercentWarning(sendWarningOnLimtReached);
            this.addIDIndexer.setShouldIssue80PercentWarning(sendWarningOnLimtReached);
            //register service endpoint registry for change listener
            configManager.registerConfigPropertyChangeListener((Object)this);
        }

        [NodeProperty(key = "max-service-end-points-per-entry-point-type", defaultValue = DEFAULT_MAX_SERVICE_ENDPOINT_PER_ENTRY_TYPE, description = "Maximum Service Endpoint per entry point type")]
        public virtual void setMaxServiceEndpointPerEntryPointType(int maxServiceEndpointPerEntryPointType)
        {
            // Clearing comes first, so every registered endpoint and type counter is dropped and
            // counting restarts under the new limit; ids already issued stay with the registrar,
            // and later unregister calls for them find nothing and return.
            reset();
            this.maxServiceEndpointPerEntryPointType = maxServiceEndpointPerEntryPointType;

            logger.Info(String.Format(SET_PROPERTY_MSG_STRING, "max-service-end-points-per-entry-point-type", maxServiceEndpointPerEntryPointType));
        }

        [NodeProperty(key = "max-service-end-points-per-async-type", defaultValue = DEFAULT_MAX_SERVICE_ENDPOINT_PER_ASYNC_TYPE, description = "Maximum Service Endpoint per async type")]
        public virtual void setMaxServiceEndpointPerAsyncType(int maxServiceEndpointPerAsyncType)
        {
            // Same clear-then-set order as the entry-point limit, so changing the async limit also
            // empties the whole registry.
            reset();
            this.maxServiceEndpointPerAsyncType = maxServiceEndpointPerAsyncType;

            logger.Info(String.Format(SET_PROPERTY_MSG_STRING, "max-service-end-points-per-async-type", maxServiceEndpointPerAsyncType));

        }

        [NodeProperty(key = "max-service-end-points-per-node", defaultValue = DEFAULT_MAX_SERVICE_ENDPOINT_PER_NODE, description = "Maximum Service Endpoint per node")]
        public virtual void setMaxServiceEndPointsPerNode(int maxServiceEndPointsPerNode)
        {
            // The per-node limit is not checked in this class; it is passed to the registrar,
            // whose isReachedLimit then decides in registerServiceEndpoint.
            this.maxServiceEndPointsPerNode = maxServiceEndPointsPerNode;
            addRegistrar.setMaxAllowedADDRegistrationRequests(maxServiceEndPointsPerNode);

            logger.Info(String.Format(SET_PROPERTY_MSG_STRING, "max-service-end-points-per-node", maxServiceEndPointsPerNode));

        }

        [NodeProperty(key = "max-service-end-points-per-thread", defaultValue = DEFAULT_MAX_SERVICE_ENDPOINT_PER_THREAD, description = "Maximum Service Endpoint per thread")]
        public virtual void setMaxServiceEndPointsPerThread(int maxServiceEndPointsPerThread)
        {
            // Read by isMaxServiceEndpointPerThreadReached against the caller's stack size.
            this.maxServiceEndPointsPerThread = maxServiceEndPointsPerThread;

            logger.Info(String.Format(SET_PROPERTY_MSG_STRING, "max-service-end-points-per-thread", maxServiceEndPointsPerThread));
        }


        [NodeProperty(key = "enable-async-service-endpoints", defaultValue = "true", description = "Whether async Service Endpoint is enabled")]
        public virtual void setAsyncServiceEndpointEnabled(Boolean enableAsyncServiceEndpoint)
        {
            this.enableAsyncServiceEndpoint = enableAsyncServiceEndpoint;

            logger.Info(String.Format(SET_PROPERTY_MSG_STRING, "enable-async-service-endpoints", enableAsyncServiceEndpoint));
        }

        public virtual int getMaxServiceEndpointPerEntryPointType()
        {
            return maxServiceEndpointPerEntryPointType;
        }

        public virtual int getMaxServiceEndpointPerAsyncType()
        {
            return maxServiceEndpointPerAsyncType;
        }

        public virtual int getMaxServiceEndPointsPerNode()
        {
            return maxServiceEndPointsPerNode;
        }

        public virtual int getMaxServiceEndPointsPerThread()
        {
            return maxServiceEndPointsPerThread;
        }

        public virtual Boolean isAsyncServiceEndpointEnabled()
        {
            return enableAsyncServiceEndpoint;
        }

        public virtual AbstractADDRegistrar getAddRegistrar()
        {
            return addRegistrar;
        }

        /**
 * Register the service endpoint with this registry
 *
 * @param sep service endpoint to register
 * @return The new ADD Id to be associated with this service endpoint, or null if no id is registered
 */

        public virtual long? registerServiceEndpoint(ServiceEndpoint sep)
        {
            // Only the per-type cap is checked before an id is requested, so a blocked endpoint
            // never reaches the registrar.
            if (hasAnyLimitBeenReached(sep))
            {
                return null;
            }

            // Carries the endpoint's type string as SUB_TYPE with the registration request.
            ADMap<String, String> additionalProperties = new ADHashMap<String, String>(1);
            additionalProperties.put("SUB_TYPE", sep.getServiceEndpointTypeString());

            String uniqueServiceEndpointName = sep.getUniqueServiceEndpointName();
            // The registration info uses the unique name as key and the plain endpoint name in the
            // next two slots; a null result means the id is not yet available.
            long? addid = addRegistrar.getRegisteredIdOrQueueForRegistration(new ADDRegistrationInfo(uniqueServiceEndpointName, sep.getServiceEndPointName(), sep.getServiceEndPointName(), additionalProperties));

            // A null id with the registrar at its limit means the request was refused, so nothing
            // is stored; a null id below the limit means pending, and the endpoint is still
            // registered.
            if (addid == null && addRegistrar.isReachedLimit())
            {
                if (logger.IsInfoEnabled) logger.Info($"Service end points per node limit [{getMaxServiceEndPointsPerNode():D}] reached. Will not register service end points");
                return null;
            }

            //First set the ADD Id in the ServiceEndpoint instance.
            sep.setAddID(addid);

            //If the add Id is null, then this service endpoint will still be registered in the ServiceEndpointRegistry,
            //but it won't be indexed by its ADD Id
            register(sep);

            // The logged id may be null when the request is still pending.
            logger.Debug($"Service Endpoint ADD Id registered (null means pending): {addid}");

            return addid;
        }

        /**
	 * Unregisters all added service endpoints from the active cache
	 *
	 * @param sepAddIds A set of service endpoint add Ids
	 */

        public virtual void unregisterServiceEndpoint(ADHashSet<long?> sepAddIds)
        {
            // Null or empty input does nothing.
            if (sepAddIds == null || sepAddIds.isEmpty())
            {
                return;
            }

            foreach (long? addId in sepAddIds)
            {
                unregisterServiceEndpoint(addId);
            }
        }

        /**
	 * Unregister the service endpoint from this registry
	 *
	 * @param sepAddId - AddID to unregister service endpoint for
	 */
        public virtual void unregisterServiceEndpoint(long? sepAddId)
        {
            // A null id cannot be in addIDIndexer, so there is nothing to remove.
            if (sepAddId == null)
            {
                return;
            }

            // Clean up the per-type SEPs
            ServiceEndpoint sep = decrementServiceEndpointPerTypeCount(sepAddId);

            // Only endpoints that were indexed by id get here; any other id, including one from
            // before a reset, is ignored.
            if (sep != null)
            {
                addIDIndexer.remove(sepAddId);

                // Rebuilt from the unique name and type string with no additional properties,
                // since the registrar is told which registration to drop.
                ADDRegistrationInfo addRegistrationInfo = new ADDRegistrationInfo(sep.getUniqueServiceEndpointName(), sep.getUniqueServiceEndpointName(), sep.getServiceEndpointTypeString(), null);
                addRegistrar.unregisterId(addRegistrationInfo);

                //Remove the service endpoint registry
                sepRegistry.remove(sep.getUniqueServiceEndpointName());
                // Decremented only here, matching the single increment made when the name was
                // first inserted.
                currentServiceEndpointCount.decrementAndGet();
            }
        }

        public virtual int getCurrentServiceEndpointCount()
        {
            return currentServiceEndpointCount.get();
        }

        /// <summary>
        /// Clears only local state; the registrar's issued ids and its per-node count are left
        /// untouched.
        /// </summary>
        public virtual void reset()
        {
            currentServiceEndpointCount.set(0);
            sepRegistry.clear();
            addIDIndexer.clear();
            sepPerTypeCount.clear();
        }

        /**
	 * Return True if the thread's service endpoint stack has reached a maximum set. In such case no more service
	 * end points are added to the stack.
	 * @param btContext
	 * @return boolean True if the max service end points per thread has been reached.
	 */

        public virtual Boolean isMaxServiceEndpointPerThreadReached(IBTContext btContext)
        {
            // Uses >=, so with the default limit of 1 a context whose stack already holds one
            // endpoint counts as full.
            Boolean res = btContext.getServiceEndPointStackSize() >= maxServiceEndPointsPerThread;

            if (res)
            {

                String message = $"Maximum of {maxServiceEndPointsPerThread:D} Service Endpoint per Thread reached. No more service endpoint within this thread will be identified.";

                logger.Debug(message);

                // The agent event goes through de-duplication, so repeated hits of the same limit
                // do not each raise a new event.
                agentEventChannel.deDuplicateAndSendAgentEvent("Agent Limit Reached: " + message);

            }

            return res;
        }

        /**
	 * @param sep sep to check limits against
	 * @return True if total number of service endpoints for a particular type has reached the maximum.
	 */

        public virtual Boolean isServiceEndpointPerTypeLimitReached(ServiceEndpoint sep)
        {
            // A missing counter means no endpoint of this type has been registered yet, so the
            // limit cannot have been reached.
            ADUniqueOccurrenceCounter<String> serviceEndpointDetectedForThisType = sepPerTypeCount.get(NullableTypeUtil.getNonNullableValue<ServiceEndpointType>(sep.getServiceEndPointType()));

            if (serviceEndpointDetectedForThisType == null)
            {
                return false;
            }

            // A name already in the registry is never blocked, so re-registering an existing
            // endpoint passes even at the cap.
            if (sepRegistry.containsKey(sep.getUniqueServiceEndpointName()))
            {
                return false;
            }

            // Async endpoints use the async limit (default 40); every other type, including a null
            // type, uses the entry-point limit (default 25).
            int count = getMaxSEPTypeLimitToUse(sep.getServiceEndPointType());

            // checkCount counts distinct names, so with limit 25 and 25 names already counted the
            // check is 25 >= 25 and a 26th new name is refused.
            Boolean maxEndPointsReached = serviceEndpointDetectedForThisType.checkCount() >= count;

            if (maxEndPointsReached)
            {
                String message = $"Maximum of {count} Service Endpoint per [{sep.getServiceEndpointTypeString()}] type reached.  No more new service endpoint for this type will be identified.";

                logger.Debug(message);

                agentEventChannel.deDuplicateAndSendAgentEvent("Agent Limit Reached: " + message);
            }

            return maxEndPointsReached;
        }

        private int getMaxSEPTypeLimitToUse(ServiceEndpointType? type)
        {
            // On a nullable with no value, Equals against ASYNC returns false, so a null type
            // falls through to the entry-point limit.
            if (type.Equals(ServiceEndpointType.ASYNC))
            {
                return maxServiceEndpointPerAsyncType;
            }
            return maxServiceEndpointPerEntryPointType;
        }

        private Boolean hasAnyLimitBeenReached(ServiceEndpoint sep)
        {
            // The per-type cap is the only limit consulted here.
            if (isServiceEndpointPerTypeLimitReached(sep))
            {
                return true;
            }

            return false;
        }

        internal virtual void register(ServiceEndpoint sep)
        {

            // putIfAbsent returns null only when this call inserted the name, so a duplicate name
            // raises neither the total nor the per-type count.
            if (sepRegistry.putIfAbsent(sep.getUniqueServiceEndpointName(), sep) == null)
            {

                currentServiceEndpointCount.incrementAndGet();
                incrementServiceEndpointPerTypeCount(sep);
            }

            //We need to store service endpoint against its ADD id. Service endpoint is registered even if the ADDId for the service endpoint is null
            long? addId = sep.getAddID();
            // Indexing by id runs even for an already-present name, so a later call carrying a
            // newly issued id can still make the endpoint reachable for unregistering.
            if (addId != null)
            {
                addIDIndexer.put(sep.getAddID(), sep);
            }

            logger.Debug($"Register service endpoint: {sep}");
        }

        private void incrementServiceEndpointPerTypeCount(ServiceEndpoint sep)
        {
            ADUniqueOccurrenceCounter<String> serviceEndpointTypeCounter = sepPerTypeCount.get(NullableTypeUtil.getNonNullableValue<ServiceEndpointType>(sep.getServiceEndPointType()));

            // When no counter exists, putIfAbsent settles a race between threads: a non-null
            // result is the counter another thread inserted first; a null result means ours was
            // stored, and it is fetched again from the map.
            if (serviceEndpointTypeCounter == null)
            {
                serviceEndpointTypeCounter = sepPerTypeCount.putIfAbsent(NullableTypeUtil.getNonNullableValue<ServiceEndpointType>(sep.getServiceEndPointType()), new ADUniqueOccurrenceCounter<String>());
                if (serviceEndpointTypeCounter == null)
                {
                    serviceEndpointTypeCounter = sepPerTypeCount.get(NullableTypeUtil.getNonNullableValue<ServiceEndpointType>(sep.getServiceEndPointType()));
                }
            }

            // Counts by unique name, which lets checkCount report distinct endpoints per type.
            serviceEndpointTypeCounter.increment(sep.getUniqueServiceEndpointName());

            logger.Debug($"Incrementing SEP Type Count for {sep.getUniqueServiceEndpointName()} id: {sep.getAddID()}");
        }

        private ServiceEndpoint decrementServiceEndpointPerTypeCount(long? sepAddId)
        {
            //Reduce the count up-front. Use Add Id against which the SEP was registered earlier.
            ServiceEndpoint sep = addIDIndexer.get(sepAddId);

            // A null endpoint means the id was never indexed or was cleared by reset, and no
            // counter is touched.
            if (sep != null)
            {
                ADUniqueOccurrenceCounter<String> serviceEndpointTypeCounter = sepPerTypeCount.get(NullableTypeUtil.getNonNullableValue<ServiceEndpointType>(sep.getServiceEndPointType()));
                // The counter is looked up by the endpoint's non-null type, the same key
                // incrementServiceEndpointPerTypeCount used, and is decremented by the same unique
                // name.
                serviceEndpointTypeCounter.decrement(sep.getUniqueServiceEndpointName());
            }

            logger.Debug($"Decrementing SEP Type Count for id: {sepAddId} SEP: {sep}");

            // The endpoint, or null, is returned so the caller can decide whether the rest of the
            // cleanup should run.
            return sep;
        }

    }
}
