/*
 * Carries the identity of one business transaction segment as it moves across threads and
 * downstream calls: a request GUID, the caller component chain and a snapshot sequence string. It
 * also holds flags, timestamps, asynchronous latency configs and a trace context taken from the
 * current transaction context. The main constructor reads these from an ICurrentTransactionContext
 * and stores them through initialize. Snapshot sequence strings are derived by appending
 * "|counter" to the primary string, either for each child segment once the context is marked for
 * reuse or once for a downstream exit call. The hash is built from the GUID, chain and sequence
 * string and cached until a setter clears it, while equality between two contexts rests on a
 * per-instance number drawn from a static counter.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.opentelemetry.api;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /**
     * Keeps track of the context of a transaction.
     * This includes keeping track of which request and which downstream service participated in the transaction.
     * Other entities add their own information to this context to aid other transaction monitor features.
     * For example snapshotting identifies segments by the snapshotSequenceString field.
     */
    public class TransactionIdentificationContext : ITransactionIdentifier, ITransactionContinuationInfo
    {
        private static readonly ILogger logger =
            new LazyLogger("com.alvirel.tm.TransactionIdentificationContext");
        /// <summary>
        /// Wraps the plain logger so that the reuse warning in
        /// generateChildSegmentSnapshotSequenceString is rate-limited, while trace output goes
        /// through the plain logger.
        /// </summary>
        private static readonly ILogger rateLogger =
            LogManager.CreateRateLimitLogger(logger, 5, 300000L);

        /// <summary>
        /// Starts at 1 for each new context; decrementAndGetRetentionCount lowers it and
        /// setRetentionCount overwrites it, so a fresh context decremented once reports 0.
        /// </summary>
        private IAgentAtomicInteger retentionCount = new AgentAtomicIntegerImpl(1);

        /// <summary>
        /// Counts calls to generateChildSegmentSnapshotSequenceString; the first call yields 1, so
        /// child suffixes run 1, 2, 3 and onward.
        /// </summary>
        private IAgentAtomicInteger childCounter = new AgentAtomicIntegerImpl(0);
        private string requestGuid;
        private IList<ComponentLink> callerChain;
        /// <summary>
        /// Base string from which child and downstream sequence strings are derived, and one of the
        /// three inputs to the hash and to equality against other identifiers.
        /// </summary>
        private string primarySnapshotSequenceString;
        private string skewAdjustedOriginTimeStamp;
        private bool snapshotEnabled;
        private bool devModeEnabled;
        private long btID;
        /// <summary>
        /// Volatile so that a timestamp written on one thread is seen by readers on other threads
        /// without locking; neither timestamp takes part in the hash or in equality.
        /// </summary>
        private volatile AsyncTimestamp asyncTimestamp;
        private volatile ETELatencyTimestamp eteLatencyTimestamp;
        private string addRegisteredName;

        public TransactionIdentificationContext(ICurrentTransactionContext context, bool disableTxDetection,
            bool cloneCallerChain, string requestGuid)
        {
            // Points back to the given context's own original when it has one, else to the given
            // context itself, so a context built from a derived context still reaches the root one
            // through getOriginalCTC.
            AlviRel.Utils.Wrappers.WeakReference<ICurrentTransactionContext> originalCtcRefToPass;
            if (context.getOriginalCTC() != null)
            {
                originalCtcRefToPass = new AlviRel.Utils.Wrappers.WeakReference<ICurrentTransactionContext>(context.getOriginalCTC());
            }
            else
            {
                originalCtcRefToPass = new AlviRel.Utils.Wrappers.WeakReference<ICurrentTransactionContext>(context);
            }
            // The otelSpan field is still unset on a new instance at this point, so this stores
            // the no-op span and initialize never receives null.
            if(otelSpan == null) {
                otelSpan = NoOpSpan.INSTANCE;
            }
           

            // The retentionCount passed here is this instance's own counter, still at 1, not a
            // value taken from the context.
            initialize(requestGuid, context.getTransaction().getId(),
                context.getCallerComponentList(), context.getCorrelatedSequenceString(),
                context.getSkewAdjustedBeginTimestamp(), context.isSnapshotEnabled(), context.isDevModeEnabled(),
                cloneCallerChain,
                context.getTransaction(),
                disableTxDetection,
                context.getInProcessSegmentsCounter(),
                retentionCount, context.getTraceContext(),
                originalCtcRefToPass, otelSpan
            ); 
        }
        /// <summary>
        /// Assigns the identity fields; the GUID, chain and sequence string set here feed
        /// GetHashCode and the comparison against other identifiers in Equals.
        /// </summary>
        private void initialize(String requestGuid, long btID,
            IList<ComponentLink> callerComponentList, String correlatedSequenceString,
            String skewAdjustedBeginTimestamp, bool snapshotEnabled, bool devModeEnabled, bool cloneCallerChain,
            AgentBusinessTransaction transaction, bool disableTxDetection,
            IAgentAtomicInteger inProcessSegmentsCounter,
            IAgentAtomicInteger retentionCount,
            TraceContext traceContext, AlviRel.Utils.Wrappers.WeakReference<ICurrentTransactionContext> originalCTC
            , OtelSpan otelSpan)
        {
            this.disableDownStreamTxDetection = disableTxDetection;
            this.requestGuid = requestGuid;
            this.btID = btID;

            // With cloneCallerChain false, the context's list instance itself is stored, so both
            // objects share it and a later change to that list alters this context's hash inputs
            // without clearing cachedHashCode.
            if (cloneCallerChain)
            {
                this.callerChain = CustomActivityUtil.clonedCallerChain(callerComponentList);
            }
            else
            {
                this.callerChain = callerComponentList;
            }

            this.primarySnapshotSequenceString = correlatedSequenceString;
            this.skewAdjustedOriginTimeStamp = skewAdjustedBeginTimestamp;
            this.snapshotEnabled = snapshotEnabled;
            this.devModeEnabled = devModeEnabled;
            this.agentBusinessTransaction = transaction;
            this.asyncSegmentCount = inProcessSegmentsCounter;
            this.retentionCount = retentionCount;
            this.originalCTC = originalCTC;
            this.traceContext = traceContext;
            this.otelSpan = otelSpan;

        }
        /// <summary>
        /// Leaves every field at its default, with null strings, a null chain, btID 0 and no
        /// originalCTC wrapper; disableDownStreamTxDetectionMarker is built this way.
        /// </summary>
        public TransactionIdentificationContext()
        { 
        }
        public virtual void setAsyncTimestamp(AsyncTimestamp asyncTimestamp)
        {
            this.asyncTimestamp = asyncTimestamp;
        }

        public virtual AsyncTimestamp getAsyncTimestamp()
        {
            return this.asyncTimestamp;
        }

        public virtual ETELatencyTimestamp getETELatencyTimestamp()
        {
            return this.eteLatencyTimestamp;
        }

        public virtual void setETELatencyTimestamp(ETELatencyTimestamp eteLatencyTimestamp)
        {
            this.eteLatencyTimestamp = eteLatencyTimestamp;
        }

        public virtual AgentBusinessTransaction getBusinessTransaction()
        {
            return agentBusinessTransaction;
        }

        /// <summary>
        /// Returns null both when no exit call was ever set and when the wrapper's get() returns
        /// null.
        /// </summary>
        public virtual SnapshotExitCall getAsyncExitCall()
        {
            if (asyncExitCallWeakRef == null)
            {
                return null;
            }
            else
            {
                return asyncExitCallWeakRef.get();
            }
        }

        public virtual void setAsyncExitCall(SnapshotExitCall asyncExitCall)
        {
            asyncExitCallWeakRef = new AlviRel.Utils.Wrappers.WeakReference<SnapshotExitCall>(asyncExitCall);
        }

        public virtual string getAddRegisteredName()
        {
            return addRegisteredName;
        }

        public virtual void setAddRegisteredName(string addRegisteredName)
        {
            this.addRegisteredName = addRegisteredName;
        }

        public virtual string getRequestGuid()
        {
            return requestGuid;
        }

        /// <summary>
        /// Each setter of a hash input resets cachedHashCode to 0 so that the next GetHashCode
        /// recomputes from the new values.
        /// </summary>
        public virtual void setRequestGuid(string requestGuid)
        {
            this.requestGuid = requestGuid;
            cachedHashCode = 0;
        }

        public virtual IList<ComponentLink> getCallerChain()
        {
            return callerChain;
        }

        public virtual void setCallerChain(IList<ComponentLink> callerChain)
        {
            this.callerChain = callerChain;
            cachedHashCode = 0;
        }

        public virtual bool isSnapshotEnabled()
        {
            return snapshotEnabled;
        }

        public virtual void setSnapshotEnabled(bool snapshotEnabled)
        {
            this.snapshotEnabled = snapshotEnabled;
        }

        public virtual bool isDevModeEnabled()
        {
            return devModeEnabled;
        }

        public virtual void setDevModeEnabled(bool devModeEnabled)
        {
            this.devModeEnabled = devModeEnabled;
        }

        /// <summary>
        /// Switches generateChildSegmentSnapshotSequenceString from returning the primary string to
        /// returning suffixed ones; nothing in this class turns it back off.
        /// </summary>
        public virtual void markForMultipleUse()
        {
            this.isMarkedForReuse = true;
        }

        public virtual string getPrimarySnapshotSequenceString()
        {
            return primarySnapshotSequenceString;
        }

        /// <summary>
        /// Gives each child its own suffixed string only after markForMultipleUse; otherwise every
        /// child shares the primary string, and the second call logs a warning about the reuse. The
        /// counter advances in both cases. Example: with primary "5", a marked context gives "5|1"
        /// then "5|2", and an unmarked one gives "5" both times.
        /// </summary>
        public virtual string generateChildSegmentSnapshotSequenceString()
        {
            int newCounterValue = childCounter.incrementAndGet();
            if (isMarkedForReuse)
            {
                string snapshotSeq = snapshotSequenceWithSuffix(newCounterValue);
                logger.Trace($"Synthesized child segment snapshot sequence {snapshotSeq}");
                return snapshotSeq;
            }
            else
            {
                if (newCounterValue == 2)
                {
                    rateLogger.Warn($"Going to reuse {primarySnapshotSequenceString} for segment identification");
                }
            }
            return primarySnapshotSequenceString;
        }

        public virtual void setPrimarySnapshotSequenceString(String snapshotSequenceString)
        {
            this.primarySnapshotSequenceString = snapshotSequenceString;
            cachedHashCode = 0;
        }

        /// <summary>
        /// Replaces the primary string in place, so calls compound: primary "5" with counters 2
        /// then 4 becomes "5|2" and then "5|2|4", and child strings generated afterwards build on
        /// the new value.
        /// </summary>
        public virtual void prepareSnapshotSequenceStringForDownstream(int exitCallCounter)
        {
            primarySnapshotSequenceString = snapshotSequenceWithSuffix(exitCallCounter);
            cachedHashCode = 0;
        }

        /// <summary>
        /// The separator is added only when something precedes the counter, so a null or empty
        /// primary with counter 3 yields "3", not "|3".
        /// </summary>
        private string snapshotSequenceWithSuffix(int counter)
        {
            StringBuilder suffixedSnapshotSequence = new StringBuilder();
            if (primarySnapshotSequenceString != null)
            {
                suffixedSnapshotSequence.Append(primarySnapshotSequenceString);
            }
            if (suffixedSnapshotSequence.Length > 0)
            {
                suffixedSnapshotSequence.Append("|");
            }
            suffixedSnapshotSequence.Append(counter);
            return suffixedSnapshotSequence.ToString();
        }

        public virtual string getSkewAdjustedOriginTimeStamp()
        {
            return skewAdjustedOriginTimeStamp;
        }

        public virtual void setSkewAdjustedOriginTimeStamp(string skewAdjustedOriginTimeStamp)
        {
            this.skewAdjustedOriginTimeStamp = skewAdjustedOriginTimeStamp;
        }

        public virtual long getBtID()
        {
            return btID;
        }

        public virtual void setBtID(long btID)
        {
            this.btID = btID;
        }

        /// <summary>
        /// Reads through the wrapper set in initialize; an instance made by the empty constructor
        /// has no wrapper here.
        /// </summary>
        public virtual ICurrentTransactionContext getOriginalCTC()
        {
            return originalCTC.get();
        }

        /// <summary>
        /// Zero doubles as "not yet computed", so a context whose computed hash is 0 recomputes on
        /// every call. The fold starts from the GUID hash or 0, then applies h = 31*h + linkHash
        /// for each caller link and finally h = 31*h + sequenceHash. Example: GUID hash 1, one link
        /// hash 2 and sequence hash 3 give 1*31+2 = 33, then 33*31+3 = 1026.
        /// </summary>
        public override int GetHashCode()
        {
            if (cachedHashCode != 0)
            {
                return cachedHashCode;
            }

            // even when async timestamp set callback occurs we should ot update the hash otherwise readers wont find the entry
            // and reader updates would be lost
            if (requestGuid != null)
            {
                cachedHashCode = requestGuid.GetHashCode();
            }

            if (callerChain != null && callerChain.Count > 0)
            {
                foreach (ComponentLink componentLink in callerChain)
                {
                    cachedHashCode = 31 * cachedHashCode + componentLink.GetHashCode();
                }
            }

            if (primarySnapshotSequenceString != null)
            {
                cachedHashCode = 31 * cachedHashCode + primarySnapshotSequenceString.GetHashCode();
            }
            return cachedHashCode;
        }

        public override bool Equals(Object other)
        {
            if (other is TransactionIdentificationContext)
            {
                /// this is a stronger equality comparison to faciliate multiple TICs with same identity, 
                /// needed to diffentiate async uses cases from regular ones
                /// main use case is say thread starts, forks multiple sub threads then can all of these share same TIC obhject?
                /// without this paraticular one set on BT is evicted, data loss.
                return this.uniqueValueForEqualsComparison ==
                    ((TransactionIdentificationContext)other).uniqueValueForEqualsComparison;
            }
            // Against any other TransactionIdentifier, equality compares the three hash inputs
            // (GUID, caller chain, primary sequence string) through EqualsUtil instead of the
            // instance number.
            if (other is TransactionIdentifier)
            {
                TransactionIdentifier that = (TransactionIdentifier)other;
                return EqualsUtil.safeCompareStrings(requestGuid, that.getRequestGuid())
                    && EqualsUtil.safeCompareCollections(callerChain, that.getCallerChain())
                    && EqualsUtil.safeCompareStrings(primarySnapshotSequenceString, that.getPrimarySnapshotSequenceString());
            }
            return false;
        }

        public virtual void recycle() { /* NO OP */ }

        /// <summary>
        /// With a non-empty caller chain, the correlation header is built by TransactionCorrelator
        /// from this context on the first call and cached. Later calls return that cached string
        /// even if the chain or sequence string has changed since. Without a chain, the plain GUID
        /// is returned.
        /// </summary>
        public virtual string getRequestGuidOrCorrelationHeader()
        {
            if (callerChain != null && callerChain.Count > 0)
            {
                if (cachedCorrelationHeader == null)
                {
                    cachedCorrelationHeader = TransactionCorrelator.getCorrelationHeader(this);
                }
                return cachedCorrelationHeader;
            }
            else
            {
                return requestGuid;
            }
        }

        public virtual bool isDisableDownStreamTxDetection()
        {
            return disableDownStreamTxDetection;
        }

        public virtual bool isDoNotResolve()
        {
            return doNotResolve;
        }

        public virtual void setDoNotResolve(bool doNotResolve)
        {
            this.doNotResolve = doNotResolve;
        }

        /// <summary>
        /// Prints the GUID, btID, each link joined by ", ", the sequence string, the flags and the
        /// async timestamp; a null chain prints as empty brackets.
        /// </summary>
        public override String ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("[ requestGuid [").Append(this.requestGuid).Append("]");
            stringBuilder.Append(", btID [").Append(this.btID).Append("]");
            stringBuilder.Append(", callerChain [");
            if (callerChain != null)
            {
                for (int i = 0; i < callerChain.Count; i++)
                {
                    ComponentLink componentLink = callerChain[i];
                    if (i > 0)
                    {
                        stringBuilder.Append(", ");
                    }
                    stringBuilder.Append(componentLink.ToString());
                }
            }
            stringBuilder.Append("]");
            stringBuilder.Append(", snapshotSeqString [").Append(primarySnapshotSequenceString).Append("], snapshotEnabled [")
                .Append(snapshotEnabled).Append("]");
            stringBuilder.Append(", skewAdjustedTimestamp [").Append(skewAdjustedOriginTimeStamp).Append("]");
            stringBuilder.Append(", checkAndDisableDownStreamTxDetection [").Append(disableDownStreamTxDetection).Append("]");
            stringBuilder.Append(", asyncTimestamp [").Append(asyncTimestamp).Append("]");
            stringBuilder.Append(" ]");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Sets the retention count shared by the transaction.
        /// </summary>
        public virtual void setRetentionCount(int retentionCount)
        {
            this.retentionCount.set(retentionCount);
        }

        /// <summary>
        /// Returns the value after the decrement, so a count of 1 comes back as 0.
        /// </summary>
        public virtual int decrementAndGetRetentionCount()
        {
            return retentionCount.decrementAndGet();
        }

        public virtual int getRetentionCount()
        {
            return retentionCount.get();
        }

        public virtual ADHashSet<AsyncTransactionConfig> getAsyncTransactionConfigs()
        {
            return asyncTransactionConfigs;
        }

        public virtual void setAsyncTransactionConfigs(ADHashSet<AsyncTransactionConfig> asyncTransactionConfigs)
        {
            this.asyncTransactionConfigs = asyncTransactionConfigs;
        }

        /// <summary>
        /// True only when a non-empty config set has been attached; a null set counts as none.
        /// </summary>
        public virtual bool isDefinedETELatencyTransaction()
        {
            return asyncTransactionConfigs != null && asyncTransactionConfigs.Count > 0;
        }

        public virtual bool isETELatencyLastThreadOnTierConfigPresent()
        {
            return isETELatencyConfigTypePresent(AsyncTransactionConfigType.LAST_THREAD_ON_TIER) != null;
        }

        public virtual bool isETELatencyDemarcatorConfigPresent()
        {
            return isETELatencyConfigTypePresent(
                 AsyncTransactionConfigType.CLASS_METHOD_DEMARCATION) != null;
        }

        /// <summary>
        /// Runs the same lookup as isETELatencyLastThreadOnTierConfigPresent but returns the
        /// matching config itself, or null.
        /// </summary>
        public virtual AsyncTransactionConfig getAsyncTransactionConfigForEndOnThisTier()
        {
            return isETELatencyConfigTypePresent(AsyncTransactionConfigType.LAST_THREAD_ON_TIER);
        }

        /// <summary>
        /// Scans the set and returns the first config of the requested type in the set's iteration
        /// order, or null when none matches or no set is attached. For LAST_THREAD_ON_TIER, a
        /// config matches only when its application component ID equals this agent's component ID
        /// from the config channel, so configs for other tiers are skipped and the scan continues.
        /// </summary>
        private AsyncTransactionConfig isETELatencyConfigTypePresent(AsyncTransactionConfigType? configType)
        {
            AsyncTransactionConfig asyncTransactionConfigForConfigType = null;
            if (asyncTransactionConfigs != null)
            {
                foreach (AsyncTransactionConfig asyncTransactionConfig in asyncTransactionConfigs)
                {
                    AsyncTransactionConfigType? asyncTransactionConfigType = asyncTransactionConfig.getConfigType();
                    if (asyncTransactionConfigType.Equals(configType))
                    {
                        if (AsyncTransactionConfigType.LAST_THREAD_ON_TIER.Equals(configType))
                        {
                            //in case of last thred on Tier checks to ensure current tier is the last tier in the configuration
                            if ((TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentID() ==
                                    asyncTransactionConfig.getApplicationComponentId()))
                            {
                                asyncTransactionConfigForConfigType = asyncTransactionConfig;
                                break;
                            }
                        }
                        else
                        {
                            asyncTransactionConfigForConfigType = asyncTransactionConfig;
                            break;
                        }
                    }
                }
            }
            return asyncTransactionConfigForConfigType;
        }

        /// <summary>
        /// The stored counter is the same instance the source context handed over in initialize, so
        /// increments made through either object are seen by both.
        /// </summary>
        public virtual IAgentAtomicInteger getAsyncSegmentCounter()
        {
            return asyncSegmentCount;
        }

        public virtual void setAsyncSegmentCounter(IAgentAtomicInteger asyncSegmentCounter)
        {
            this.asyncSegmentCount = asyncSegmentCounter;
        }

        public virtual void setFromDispatchHandOff(bool fromDispatchHandOff)
        {
            this.fromDispatchHandOff = fromDispatchHandOff;
        }

        public virtual bool isFromDispatchHandOff()
        {
            return fromDispatchHandOff;
        }

        public virtual TraceContext getTraceContext()
        {
            return this.traceContext;
        }

        public virtual void setTraceContext(TraceContext traceContext)
        {
            this.traceContext = traceContext;
        }

        /// <summary>
        /// Must stay declared above disableDownStreamTxDetectionMarker: static initializers run in
        /// textual order, and constructing the marker reads this counter through
        /// uniqueValueForEqualsComparison. Values run 0, 1, 2 and onward across all instances.
        /// </summary>
        internal static IAgentAtomicLong sequence = new AgentAtomicLongImpl(0);
        
        /// <summary>
        /// Drawn once per instance at construction and never changed afterwards; this is the value
        /// Equals compares when both sides are contexts.
        /// </summary>
        private readonly long uniqueValueForEqualsComparison = sequence.getAndIncrement();
        private bool disableDownStreamTxDetection;
        private bool isMarkedForReuse;
        /// <summary>
        /// Holds 0 until GetHashCode has computed a value, and again after any setter of a hash
        /// input runs.
        /// </summary>
        private int cachedHashCode;
        private String cachedCorrelationHeader;
        private bool doNotResolve;
        private AlviRel.Utils.Wrappers.WeakReference<SnapshotExitCall> asyncExitCallWeakRef;
        private AgentBusinessTransaction agentBusinessTransaction;
        private ADHashSet<AsyncTransactionConfig> asyncTransactionConfigs;
        private IAgentAtomicInteger asyncSegmentCount;
        private bool fromDispatchHandOff;
        private AlviRel.Utils.Wrappers.WeakReference<ICurrentTransactionContext> originalCTC;
        private TraceContext traceContext;
        private OtelSpan otelSpan;

        /// <summary>
        /// A shared sentinel built with the empty constructor; since Equals between contexts
        /// compares instance numbers, only this very instance equals it.
        /// </summary>
        public static readonly TransactionIdentificationContext disableDownStreamTxDetectionMarker =
            new TransactionIdentificationContext();

    }
}
