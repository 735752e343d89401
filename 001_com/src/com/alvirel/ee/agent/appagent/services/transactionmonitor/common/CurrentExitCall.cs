/*
 * Records one outgoing call made during a monitored transaction, from the moment it is built until
 * endExitCall stores its duration. A constructor picks a start clock (nanoseconds or milliseconds)
 * from the exit type and takes a heap-allocation baseline. Setters then attach backend identity:
 * component ID, backend call ID, call info, matched discovery config and exit component. While the
 * call runs, the instance collects socket read/write totals, resource usage through a
 * CECResourceUsageHolder, and nested async calls. Each instance keeps its own state apart from the
 * static cecCounter, and endExitCall must run before getElapsedTime gives a meaningful value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class CurrentExitCall : com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.ISocketUsageReporter, IExitCall
    {
        /// <summary>
        /// Interceptor from the full constructor. The fast constructors set fastInterceptor
        /// instead, so each constructor sets at most one of the two, and the exit-type lookups
        /// check this one first.
        /// </summary>
        private readonly ATransactionExitPointInterceptor originatingMethod;
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.CurrentExitCall");
        public static readonly string UNRESOLVED_HOST_INFO = com.alvirel.ee.metrics.UnresolvedComponentUtil.generateUnknownHostInfo();

        private const long NANOS_PER_MILLI = 1000000L;

        private string componentID;
        private string backendCallID;
        private string backendCachableString;
        private ExitCallInfo exitCallInfo;
        /// <summary>
        /// Its unit follows timeStampsInNanos: a nanosecond clock reading when that flag is set,
        /// otherwise milliseconds. It stays 0 when the parameterless constructor is used.
        /// </summary>
        private long startTime;
        private bool componentIsAForeignAppId;
        private AExitComponent exitComponent;
        private bool propogatedContext;
        private bool disablePropogation;
        /// <summary>
        /// Holds the unit chosen for startTime. It is 0 until endExitCall runs.
        /// </summary>
        private long elapsedTime;
        private com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject errorObject;
        private int exitCallCounter;
        private DeferredExitCallMetric deferredExitCallMetric;
        private CallStackSample stackTrace;
        private readonly CECResourceUsageHolder resourceUsageHolder = new CECResourceUsageHolder();
        private string exitPointContext;
        private string detailString;
        private bool cecSaved = false;
        private AgentBackendDiscoveryConfig matchedConfig;
        private bool doNotResolve = false;
        private bool usesAsyncAPI = false;
        private bool customActivity = false;
        private string snapshotSequenceString;
        private long exitId;
        /// <summary>
        /// Value taken from the shared cecCounter when the object is built. Each instance
        /// therefore gets a distinct, increasing number for the life of the process.
        /// </summary>
        private readonly long cecId;
        /// <summary>
        /// Set only while the start time is chosen. It decides both the clock endExitCall reads and
        /// the division done in getStartTimeInMillis.
        /// </summary>
        private bool timeStampsInNanos = false;

        // Nested asyncs that may/may not be present in a snapshot
        private IList<SnapshotExitCall> nestedAsyncCallsWhenSnapshotIsEnabled;
        /// <summary>
        /// Both nested-call lists are created on the first add, so their getters return null until
        /// then.
        /// </summary>
        private IList<CurrentExitCall> nestedAsyncCallsWhenNoSnapshotIsEnabled;

        private long timeSpentInSocketRead;
        private long timeSpentInSocketWrite;
        private long bytesReadFromSocket;
        private long bytesWrittenToSocket;
        private int numSocketReads;
        private int numSocketWrites;
        /// <summary>
        /// Cache filled on the first call to getComponentIDForSnapshotExitCall and never reset
        /// afterwards.
        /// </summary>
        private string componentIdForSnapshotExitCall;
        /// <summary>
        /// A static shared by every instance. Each constructor increments it once to obtain cecId.
        /// </summary>
        private static com.alvirel.ee.util.spi.IAgentAtomicLong cecCounter = new AgentAtomicLongImpl(0);
        private ICollection<SocketEvent> socketEvents;
        /// <summary>
        /// Heap counter reading taken at start. getHeapAllocationsInExit subtracts it from a later
        /// reading.
        /// </summary>
        private long heapAllocationCountAtStart;
        private AFastTransactionExitPointInterceptor fastInterceptor;

        public virtual bool isTimeElapsedInNanos()
        {
            return timeStampsInNanos;
        }

        public virtual AgentBackendDiscoveryConfig getMatchedConfig()
        {
            return matchedConfig;
        }

        /// <summary>
        /// A null config is stored, but the correlation flag keeps its current value (true by
        /// default) and is not changed.
        /// </summary>
        public virtual void setMatchedConfig(AgentBackendDiscoveryConfig matchedConfig)
        {
            this.matchedConfig = matchedConfig;
            if (this.matchedConfig != null)
            {
                setCorrelationEnabledByBackendConfig(matchedConfig.isCorrelationEnabled());
            }
        }




        /// <summary>
        /// Defaults to true, so correlation stays enabled unless a matched config or an explicit
        /// setter turns it off.
        /// </summary>
        private bool correlationEnabledByBackendConfig = true;

        /// <summary>
        /// Assigns originatingMethod before setting the start time, because choosing the clock
        /// calls getExitType, which reads that field.
        /// </summary>
        public CurrentExitCall(ATransactionExitPointInterceptor exitInterceptor)
        {
            cecId = cecCounter.incrementAndGet();
            originatingMethod = exitInterceptor;
            setUpExitCallStartTime();
        }

        /// <summary>
        /// Uses the nanosecond clock only when the exit type exists and
        /// TransactionMonitoringService enables nanosecond metrics for its ordinal. A null exit
        /// type or a disabled type falls back to milliseconds.
        /// </summary>
        private void setUpExitCallStartTime()
        {
            if (getExitType() != null)
            {
                if (TransactionMonitoringService.isExitTypeEnabledForNsMetrics(EnumHelper.getOrdinal((int)getExitType().Value)))
                {
                    startTime = ClockUtils.getNanoTime();
                    timeStampsInNanos = true;
                }
                else
                {
                    startTime = ClockUtils.getCurrentTime();
                }
            }
            else
            {
                startTime = ClockUtils.getCurrentTime();
            }
            initializeHeapAllocationCounter();
        }

        /// <summary>
        /// Converts to milliseconds when needed. For example, a nanosecond start of 5,000,000,000
        /// divided by NANOS_PER_MILLI (1,000,000) gives 5000. A millisecond start is returned
        /// unchanged.
        /// </summary>
        public virtual long getStartTimeInMillis()
        {
            if (!timeStampsInNanos)
            {
                return startTime;
            }
            return startTime / NANOS_PER_MILLI;
        }

        /// <summary>
        /// Makes the same clock choice as the parameterless version, but takes both readings from
        /// the caller. Callers must pass valid values for both units, because configuration decides
        /// which one is kept.
        /// </summary>
        private void setUpExitCallStartTime(long startTimeInMS, long startTimeInNS)
        {
            if (getExitType() != null)
            {
                if (TransactionMonitoringService.isExitTypeEnabledForNsMetrics(EnumHelper.getOrdinal((int)getExitType().Value)))
                {
                    startTime = startTimeInNS;
                    timeStampsInNanos = true;
                }
                else
                {
                    startTime = startTimeInMS;
                }
            }
            else
            {
                startTime = startTimeInMS;
            }
            initializeHeapAllocationCounter();
        }


        /// <summary>
        /// Must run on the thread that starts the exit. getForCurrentThread is read again in
        /// getHeapAllocationsInExit, and the two readings are compared.
        /// </summary>
        private void initializeHeapAllocationCounter()
        {
            heapAllocationCountAtStart = AHeapCounter.currentHeapCounter.getForCurrentThread();
            if (logger.IsTraceEnabled)
            {
                logger.Trace($"Number of heap allocations for exit started on thread {ThreadUtil.getName(Thread.CurrentThread)} is {Convert.ToInt64(heapAllocationCountAtStart):D}");
            }
        }




        /// <summary>
        /// Sets no interceptor and no start time. startTime stays 0 in milliseconds, the heap
        /// baseline stays 0, and getExitType returns null.
        /// </summary>
        public CurrentExitCall()
        {
            cecId = cecCounter.incrementAndGet();
        }

        public CurrentExitCall(AFastTransactionExitPointInterceptor exitInterceptor)
        {
            cecId = cecCounter.incrementAndGet();
            fastInterceptor = exitInterceptor;
            setUpExitCallStartTime();
        }


        /// <summary>
        /// Used for async APIs. It marks the call asynchronous, so isSynchronous returns false no
        /// matter what the exit type is, and it takes the start times from the caller.
        /// </summary>
        public CurrentExitCall(AFastTransactionExitPointInterceptor exitInterceptor, long startTimeInMS, long startTimeInNS)
        {
            cecId = cecCounter.incrementAndGet();
            fastInterceptor = exitInterceptor;
            usesAsyncAPI = true;
            setUpExitCallStartTime(startTimeInMS, startTimeInNS);
        }




        public virtual IList<SnapshotExitCall> getNestedAsyncCallsWhenSnapshotIsEnabled()
        {
            return nestedAsyncCallsWhenSnapshotIsEnabled;
        }

        /// <summary>
        /// Creates the list with capacity 2 on first use. Duplicates are not checked, so adding the
        /// same call twice stores it twice.
        /// </summary>
        public virtual void addNestedAsyncCallWhenSnapshotIsEnabled(SnapshotExitCall nestedAsyncCallWhenSnapshotIsEnabled)
        {
            if (nestedAsyncCallsWhenSnapshotIsEnabled == null)
            {
                nestedAsyncCallsWhenSnapshotIsEnabled = new List<SnapshotExitCall>(2);
            }
            nestedAsyncCallsWhenSnapshotIsEnabled.Add(nestedAsyncCallWhenSnapshotIsEnabled);
        }

        public virtual IList<CurrentExitCall> getNestedAsyncCallsWhenNoSnapshotIsEnabled()
        {
            return nestedAsyncCallsWhenNoSnapshotIsEnabled;
        }

        public virtual void addAsyncCallWhenNoSnapshotIsEnabled(CurrentExitCall nestedAsyncCallWhenNoSnapshotIsEnabled)
        {
            if (nestedAsyncCallsWhenNoSnapshotIsEnabled == null)
            {
                nestedAsyncCallsWhenNoSnapshotIsEnabled = new List<CurrentExitCall>(2);
            }
            nestedAsyncCallsWhenNoSnapshotIsEnabled.Add(nestedAsyncCallWhenNoSnapshotIsEnabled);
        }

        /// <summary>
        /// Does nothing if no call was ever added. Otherwise it removes only the first matching
        /// entry.
        /// </summary>
        public virtual void removeNestedAsyncCallWhenNoSnapshotIsEnabled(CurrentExitCall asyncCall)
        {
            if (nestedAsyncCallsWhenNoSnapshotIsEnabled != null)
            {
                nestedAsyncCallsWhenNoSnapshotIsEnabled.Remove(asyncCall);
            }
        }

        /// <summary>
        /// Returns false both when the list was never created and when every added entry has since
        /// gone.
        /// </summary>
        public virtual bool hasNestedAsyncCallsWhenSnapshotIsEnabled()
        {
            return nestedAsyncCallsWhenSnapshotIsEnabled != null && nestedAsyncCallsWhenSnapshotIsEnabled.Count > 0;
        }

        public virtual string getComponentID()
        {
            return componentID;
        }

        /// <summary>
        /// Formatted from exitComponent and componentID on the first call and cached after that.
        /// Setting either of them later does not change the cached value, although a null result is
        /// computed again on the next call.
        /// </summary>
        public virtual string getComponentIDForSnapshotExitCall()
        {
            if (componentIdForSnapshotExitCall == null)
            {
                componentIdForSnapshotExitCall = ExitComponentHelper.constructFormattedExitComponentIdentifier(exitComponent, componentID);
            }
            return componentIdForSnapshotExitCall;
        }

        /// <summary>
        /// Returns the raw value in whichever unit was chosen. Use getStartTimeInMillis when
        /// milliseconds are needed.
        /// </summary>
        public virtual long getStartTime()
        {
            return startTime;
        }

        /// <summary>
        /// Removes every leading "A" before storing the value, so "AAB12" becomes "B12" and "AAA"
        /// becomes an empty string. A null argument throws NullReferenceException at StartsWith.
        /// </summary>
        public virtual void setComponentID(string componentID)
        {
            for (; componentID.StartsWith("A"); componentID = componentID.Substring("A".Length))
            {
            }
            this.componentID = componentID;
        }

        /// <summary>
        /// Reads the same clock that set startTime, so start and end are always in the same unit.
        /// Calling it again recomputes the value from the original start and replaces the earlier
        /// one.
        /// </summary>
        public virtual void endExitCall()
        {
            if (isTimeElapsedInNanos())
            {
                elapsedTime = ClockUtils.getNanoTime() - startTime;
            }
            else
            {
                elapsedTime = (ClockUtils.getCurrentTime() - startTime);
            }
        }

        /// <summary>
        /// Returns the stored elapsed value as an int, capped at int.MaxValue (about 2.1 s in
        /// nanoseconds). Its unit is nanoseconds or milliseconds, as reported by isTimeElapsedInNanos.
        /// </summary>
        public virtual int getElapsedTime()
        {
            return (int)Math.Min(elapsedTime, int.MaxValue);
        }

        public virtual string getExitPointIDInString()
        {
            return null;
        }

        public virtual string getAnalyticsExitCallType()
        {
            return getExitName();
        }

        /// <summary>
        /// The async flag takes precedence. Otherwise a call with no exit name counts as
        /// synchronous, and a named call is judged by TransactionExitPointTypeHelper.
        /// </summary>
        public virtual bool isSynchronous()
        {
            if (usesAsyncAPI)
            {
                return false;
            }
            return getAnalyticsExitCallType() == null || TransactionExitPointTypeHelper.isSynchronous(getAnalyticsExitCallType());
        }

        public virtual ExitCallInfo getExitCallInfo()
        {
            return exitCallInfo;
        }

        public virtual void setExitCallInfo(ExitCallInfo exitCallInfo)
        {
            this.exitCallInfo = exitCallInfo;
        }

        public virtual bool isOriginatingCall(ITransactionExitPointInterceptor exitInterceptor)
        {
            return EqualsUtil.safeCompareRefs(originatingMethod, exitInterceptor);
        }

        /// <summary>
        /// This overload compares the exit call itself with the argument, not originatingMethod.
        /// </summary>
        public virtual bool isOriginatingCall(object state)
        {
            return EqualsUtil.safeCompareRefs(this, state);
        }

        public virtual bool hasPropogatedContext()
        {
            return propogatedContext;
        }

        public virtual void setPropogatedContext(bool propogatedContext)
        {
            this.propogatedContext = propogatedContext;
        }

        /// <summary>
        /// Takes the value from originatingMethod if it is set, otherwise from fastInterceptor. It
        /// returns null when neither is set.
        /// </summary>
        public virtual TransactionExitPointType? getExitType()
        {
            if (originatingMethod == null)
            {
                return fastInterceptor?.getExitPointType();
            }
            else
            {
                return originatingMethod.getExitPointType();
            }
        }

        /// <summary>
        /// Picks the interceptor in the same way as getExitType.
        /// </summary>
        public virtual string getExitSubtype()
        {
            if (originatingMethod == null)
            {
                return fastInterceptor?.getExitPointName();
            }
            return originatingMethod.getExitPointName();
        }

        /// <summary>
        /// A generic exit type reports its subtype name, for example a custom name instead of the
        /// enum name. A null type gives null. Every other type gives its enum name through
        /// EnumHelper.
        /// </summary>
        public virtual string getExitName()
        {
            if (ExitTypeConfiguration.isGenericExitType(getExitType(), getExitSubtype()))
            {
                return getExitSubtype();
            }
            else if (getExitType() == null)
            {
                return null;
            }
            else
            {
                return EnumHelper.getName<TransactionExitPointType>((int)getExitType().Value, getExitType());
            }
        }





        public virtual bool isDisablePropogation()
        {
            return disablePropogation;
        }

        public virtual void setDisablePropogation(bool disablePropogation)
        {
            this.disablePropogation = disablePropogation;
        }

        public override string ToString()
        {
            // With no interceptor, the class name prints as null and the exit type prints as an
            // empty string, because a Nullable with no value turns into "".
            Type interceptorClass = originatingMethod != null ? originatingMethod.GetType() : fastInterceptor != null ? fastInterceptor.GetType() : null;
            return "CurrentExitCall[ exitPoint Class=" + (interceptorClass != null ? ReflectionUtilityCommon.getClassSimpleName(interceptorClass) : null) + " exitPoint Type=" + getExitType().ToString() + ", componentID='" + componentID + "', backendID='" + backendCallID + "', exitCallInfo=" + exitCallInfo?.ToString() + ", hashcode=" + Convert.ToString(RuntimeHelpers.GetHashCode(this)) + "]";
        }

        public virtual void setErrorObject(IErrorObject errorObject)
        {
            this.errorObject = errorObject;
        }

        public virtual void setExitCallCounter(int exitCallCounter)
        {
            this.exitCallCounter = exitCallCounter;
        }

        public virtual int getExitCallCounter()
        {
            return exitCallCounter;
        }

        public virtual IErrorObject getErrorObject()
        {
            return errorObject;
        }

        /// <summary>
        /// True as soon as any one of the three identity values has been set, even if the others
        /// are still null.
        /// </summary>
        public virtual bool hasHostInfo()
        {
            return componentID != null || backendCallID != null || exitCallInfo != null;
        }

        public virtual void setBackendCallID(string backendCallID)
        {
            this.backendCallID = backendCallID;
        }

        public virtual string getBackendCallID()
        {
            return backendCallID;
        }

        public virtual string getBackendCachableString()
        {
            return backendCachableString;
        }

        public virtual void setBackendCachableString(string backendCachableString)
        {
            this.backendCachableString = backendCachableString;
        }

        public virtual void setDeferredExitCallMetric(DeferredExitCallMetric deferredExitCallMetric)
        {
            this.deferredExitCallMetric = deferredExitCallMetric;
        }

        public virtual DeferredExitCallMetric getDeferredExitCallMetric()
        {
            return deferredExitCallMetric;
        }

        public virtual void setStackTrace(CallStackSample stackTrace)
        {
            this.stackTrace = stackTrace;
        }

        public virtual CallStackSample getStackTrace()
        {
            return stackTrace;
        }

        public virtual bool isHighVolume()
        {
            return false;
        }

        public virtual string getExitPointContext()
        {
            return exitPointContext;
        }

        public virtual void setExitPointContext(string exitPointContext)
        {
            this.exitPointContext = exitPointContext;
        }

        public virtual void setDetailString(string detailString)
        {
            this.detailString = detailString;
        }

        public virtual string getDetailString()
        {
            return detailString;
        }

        public virtual bool isCecSaved()
        {
            return cecSaved;
        }

        public virtual void setCecSaved(bool cecSaved)
        {
            this.cecSaved = cecSaved;
        }

        public virtual void setCorrelationEnabledByBackendConfig(bool value)
        {
            correlationEnabledByBackendConfig = value;
        }

        public virtual bool isCorrelationEnabledByBackendConfig()
        {
            return correlationEnabledByBackendConfig;
        }

        public virtual bool isCustomActivity()
        {
            return customActivity;
        }

        public virtual void setCustomActivity(bool customActivity)
        {
            this.customActivity = customActivity;
        }




        public virtual string getSnapshotSequenceString()
        {
            return snapshotSequenceString;
        }

        public virtual void setSnapshotSequenceString(string snapshotSequenceString)
        {
            this.snapshotSequenceString = snapshotSequenceString;
        }

        public virtual long getCecId()
        {
            return cecId;
        }

        public virtual long getExitId()
        {
            return exitId;
        }

        /// <summary>
        /// exitId is left unchanged, and stays 0 if it was never set, when the component or its
        /// backend ID is null. The field is not read from this instance's own exitComponent.
        /// </summary>
        public virtual void setExitId(AExitComponent exitComponent)
        {
            if (exitComponent != null && exitComponent.getBackendId() != null)
            {
                exitId = exitComponent.getBackendId().get().Value;
            }
        }

        /// <summary>
        /// Adds to running totals and counts one read per call. For example, calls with (3, 100)
        /// and then (2, 50) give a read time of 5, 150 bytes and 2 reads.
        /// </summary>
        internal virtual void socketBytesRead(long readTime, long bytesRead)
        {
            timeSpentInSocketRead += readTime;
            bytesReadFromSocket += bytesRead;
            numSocketReads++;
        }

        internal virtual void socketBytesWritten(long writeTime, long bytesWritten)
        {
            timeSpentInSocketWrite += writeTime;
            bytesWrittenToSocket += bytesWritten;
            numSocketWrites++;
        }

        public virtual int getNumSocketReads()
        {
            return numSocketReads;
        }

        public virtual long getSocketReadTime()
        {
            return timeSpentInSocketRead;
        }

        public virtual long getSocketReadBytes()
        {
            return bytesReadFromSocket;
        }

        public virtual int getNumSocketWrites()
        {
            return numSocketWrites;
        }

        public virtual long getSocketWriteTime()
        {
            return timeSpentInSocketWrite;
        }

        public virtual long getSocketWriteBytes()
        {
            return bytesWrittenToSocket;
        }

        /// <summary>
        /// True once at least one read or write has been recorded, even if it carried zero bytes.
        /// </summary>
        public virtual bool areStatsAvailable()
        {
            return (numSocketReads + numSocketWrites) > 0;
        }

        public virtual void setComponentIsAForeignAppId(bool componentIsAForeignAppId)
        {
            this.componentIsAForeignAppId = componentIsAForeignAppId;
        }

        public virtual bool isDoNotResolve()
        {
            return doNotResolve;
        }

        public virtual void setDoNotResolve(bool doNotResolve)
        {
            this.doNotResolve = doNotResolve;
        }

        public virtual bool isComponentIsAForeignAppId()
        {
            return componentIsAForeignAppId;
        }

        public virtual void setSocketEvents(ICollection<SocketEvent> events)
        {
            socketEvents = events;
        }

        /// <summary>
        /// Returns an empty list instead of null when no events were set, so callers can iterate
        /// the result without a null check.
        /// </summary>
        public virtual ICollection<SocketEvent> getSocketEvents()
        {
            if (socketEvents == null)
            {
                return CollectionHelper.emptySerializableList<SocketEvent>();
            }
            return socketEvents;
        }

        /// <summary>
        /// A negative difference is clamped to 0. For example, a baseline of 120 and a current
        /// reading of 150 gives 30, while a current reading of 100 gives 0.
        /// </summary>
        public virtual long getHeapAllocationsInExit()
        {
            long count = AHeapCounter.currentHeapCounter.getForCurrentThread() - heapAllocationCountAtStart;
            if (count < 0)
            {
                count = 0;
            }
            if (logger.IsTraceEnabled && count > 0)
            {
                logger.Trace($"Number of heap allocations occurring in exit on thread {ThreadUtil.getName(Thread.CurrentThread)} is {Convert.ToInt64(count):D}");
            }
            return count;
        }

        public virtual AExitComponent getExitComponent()
        {
            return exitComponent;
        }

        public virtual void setExitComponent(AExitComponent exitComponent)
        {
            this.exitComponent = exitComponent;
        }

        /// <summary>
        /// Runs the holder's cleanup before reading the map, so the returned map includes whatever
        /// the cleanup step adds.
        /// </summary>
        public virtual ADMap<IResource, ADMap<string, ADLong>> cleanupAndGetMapOfResourceTimes()
        {
            resourceUsageHolder.cleanupResourcesAndIncrementResourceTime();
            return resourceUsageHolder.getMapOfResourceUsage();
        }

        internal virtual void notifyResourceOwned(IResource resource, object realResource)
        {
            resourceUsageHolder.addResourceOwned(realResource, resource);
        }

        /// <summary>
        /// Removal is keyed by realResource alone, and the resource argument is not passed to the
        /// holder.
        /// </summary>
        internal virtual void notifyResourceNotOwned(IResource resource, object realResource)
        {
            resourceUsageHolder.removeResourceOwned(realResource);
        }

        /// <summary>
        /// Forwards to the holder, which keys the time by resource and metric name. The value
        /// appears in the map returned by cleanupAndGetMapOfResourceTimes.
        /// </summary>
        public virtual void incrementResourceTime(IResource resource, string metricName, long time)
        {
            resourceUsageHolder.incrementResourceTime(resource, metricName, time);
        }
    }
}
