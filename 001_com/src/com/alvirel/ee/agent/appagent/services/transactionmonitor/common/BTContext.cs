/*
 * Holds the per-thread state of one BT for the instrumented thread that owns it. That state covers
 * the current transaction and request contexts, correlation headers, trace and continuation data,
 * a stack of service endpoint entries, an analytics collector, and deferred naming data for
 * transient and live-mode BTs. Four entry markers are also mirrored as bits in a static map keyed
 * by thread id, so a BTContext built again on the same thread picks them up. reset clears most
 * per-transaction state and ends transient and live-mode tracking. stashCurrentBTContext and
 * popCurrentBTContext must be called in that order to set aside and restore the ctc and
 * correlation headers.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.boot;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.pool;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.system;
using System;
using System.Collections.Generic;
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Almost all state is plain mutable fields with no locking, read and written by the owning
	/// thread. markerMap is the only state shared between instances.
	/// </summary>
	public class BTContext : com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext, com.alvirel.ee.agent.util.AnteMortemCleanable
	{
		/// <summary>
		/// Mutable bit set of marker flags stored per thread in markerMap. It is changed in place,
		/// so setMarkerMap never has to put a new entry just to flip one bit.
		/// </summary>
		private class IntWrapper
		{
			private int value;

			public IntWrapper(int i)
			{
				value = i;
			}

			/// <summary>
			/// True only when every bit of mask is set. For example, with value 10 (JMS 2 plus
			/// HttpError 8), getFlag(8) is true and getFlag(4) is false.
			/// </summary>
			public virtual bool getFlag(int mask)
			{
				return (value & mask) == mask;
			}

			/// <summary>
			/// Sets or clears the mask bits and returns the resulting value, so the caller can tell
			/// when no bits remain. For example, value 2 with setValue(2, false) returns 0.
			/// </summary>
			public virtual int setValue(int mask, bool b)
			{
				if (b)
				{
					value |= mask;
				}
				else
				{
					value &= ~mask;
				}
				return value;
			}
		}

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.BTContext");
		/// <summary>
		/// Static and shared by every BTContext, keyed by thread id. setMarkerMap keeps an entry
		/// only while at least one marker bit is set for that thread.
		/// </summary>
		private static readonly ADConcurrentHashMap<long?, IntWrapper> markerMap = new ADConcurrentHashMap<long?, IntWrapper>(50);
		/// <summary>
		/// Readonly, so reset calls loggerContext.reset() instead of replacing the object.
		/// </summary>
		private readonly RequestLogContext loggerContext = new RequestLogContext();
		/// <summary>
		/// Starts as a fresh EUMContext and can be replaced through setEUMContext; reset leaves it
		/// as it is.
		/// </summary>
		private IEndUserDataContext eumContext = new EUMContext();

		/// <summary>
		/// Written by setRequiresCustomRootNodeInCallGraph and read by
		/// isRequiresAsyncRootNodeInCallGraph. reset clears it together with the two anchor names
		/// below.
		/// </summary>
		private bool requiresAsyncRootNodeInCallGraph;
		private string classNameAnchorForCustomRootNodeInCallGraph;
		private string methodNameAnchorForCustomRootNodeInCallGraph;

		/// <summary>
		/// Filled by deferTransactionIdentificationForTransientBT and cleared by endTransientBT.
		/// </summary>
		private ServletRequest servletRequestForDeferredTransientBTIdentification;
		/// <summary>
		/// This field and timeWaitingForThreadPool are only set and read through their accessors;
		/// reset does not clear them.
		/// </summary>
		private IThreadPoolResource threadPoolResource;
		private long timeWaitingForThreadPool;

		/// <summary>
		/// Each mask is a distinct power of two, so every marker has its own bit in an IntWrapper
		/// value. A new marker would need the next free bit, 16.
		/// </summary>
		private const int JBossMask = 1;
		private const int JMSMask = 2;
		private const int SpringIntegrationMask = 4;
		private const int HttpErrorMask = 8;

		private const String ENABLE_POOL = "alvirel.agent.enablesop";
		/// <summary>
		/// Read once when the type is initialised. Changing the property afterwards does not affect
		/// instances built by the default constructor.
		/// </summary>
		private static bool poolEnabled = Convert.ToBoolean(SystemUtils.getProperty(ENABLE_POOL, "false"));

		// States 
		// These are all references so we wont have a race condition if the value change
		// There is only one TT that will access  a specific BTContext however, dumping threads breaks this rule
		// causing a NEP if we don't force reads and write through memory.
		//
		// By volatile here, we will allow strong semantics for a producer thread (thread that executes 
		// instrumented methods)
		// 
		// We are NOT using volatile to allow thread-safety between  consumer and producer threads.
		// The consumer threads (watchdogs and periodic background threads) must use a synchronized accessor to the BT 
		// context via Beacon.reallyGetBTContext
		private readonly IObjectPool payloadPool;

		/// <summary>
		/// setCTC, removeTransaction and reset tell ThreadInterceptorStateChangeNotifier about
		/// changes to this field. The direct assignments in stashCurrentBTContext and
		/// popCurrentBTContext do not.
		/// </summary>
		private ICurrentTransactionContext ctc;
		private ICurrentRequestContext crc;
		/// <summary>
		/// Toggled by enable/disableDownstreamTransactionDetection; reset restores it to false.
		/// </summary>
		private bool disableDetection;
		/// <summary>
		/// Kept non-null from the constructor on. Null is mapped to CorrelationHeaders.EMPTY, so
		/// getRalbevelHeader can be called on it directly.
		/// </summary>
		private CorrelationHeaders correlationHeaders;
		private ITransactionContinuationInfo continuationInfo;
		private TraceContext traceContext;

		/// <summary>
		/// These four fields mirror bits in markerMap, and their setters update both. reset clears
		/// inHttpErrorContext and inJBossWSEntry on this instance only; their markerMap bits stay
		/// set, so a BTContext built later on the same thread reads them back from the map.
		/// </summary>
		private bool inJMSEntryPackage;
		private bool inJBossWSEntry;
		private bool inSpringIntegrationMessageChannelReceiveEnclosingEntry;
		private bool inHttpErrorContext;
		/// <summary>
		/// Cleared by both removeTransaction and reset.
		/// </summary>
		private bool subordinateCallCreatesTransaction;
		/// <summary>
		/// Only changed through setDoNotPropagate; reset keeps it.
		/// </summary>
		private bool doNotPropagate;

		// if the correlation header and the CRC is linked this is the interceptor serviceID for the CRC
		// This value is part of a concurrent linking scheme where if the correlation header is valid and link matches the CRC,
		//  it is attached to a CTC as a insider or originator header
		private int correlationHeaderLinkedToCRCWithId;

		/// <summary>
		/// Created on the first push; null stands for "no stack". reset drops it when clearSEP is
		/// true or when it is already empty.
		/// </summary>
		private ArrayStack serviceEndPointADDs;
		/// <summary>
		/// Acquired lazily from AnalyticsCollectorFactory and handed back to that factory by
		/// cleanupAnalyticsCollector.
		/// </summary>
		private IAnalyticsCollector analyticsCollector;

		// transient BT. might be temporary that we will replace BT name in the end.
		private bool insideTransientBT;

		/// <summary>
		/// Set only through its setter. Neither endTransientBT nor reset clears it.
		/// </summary>
		private String transientBTName;

		/// <summary>
		/// Created on the first add. Null or empty means isSetupForTransientBTIdentification
		/// returns false.
		/// </summary>
		private IList<String> initialNamesForTransientBTs;

		/// <summary>
		/// Grows with each deferTransactionIdentificationForTransientBT call until endTransientBT
		/// sets it back to null.
		/// </summary>
		private IList<IMatchPointRule> servletMatchRulesForTransientBT;
		private bool servletRequestCallMustNameTransientBT;

		//live mode BT.  the agent can skip overhead during live mode.
		private bool insideLiveModeBT;

		/// <summary>
		/// Like transientBTName, it is not cleared by endLiveModeBT or reset.
		/// </summary>
		private String liveModeBTName;

		// this is list might be need later if we allow a list of live mode bt return from controller
		private IList<String> initialNamesForLiveModeBTs;

		/// <summary>
		/// Live-mode counterparts of the transient fields, managed the same way by
		/// deferTransactionIdentificationForLiveModeBT and endLiveModeBT.
		/// </summary>
		private IList<IMatchPointRule> servletMatchRulesForLiveModeBT;
		private bool servletRequestCallMustNameLiveModeBT;
		private ServletRequest servletRequestForDeferredLiveModeBTIdentification;

		/// <summary>
		/// Once a non-null crumb is stored, later non-null values are ignored until null is set
		/// (see setCrossAppBreadCrumb).
		/// </summary>
		private CrossAppBreadCrumb crossAppBreadCrumb;

		// disable callcapture
		private int suppressionNesting = 0;

		// Vertex
		private bool inVertxMessageReply;

		/// <summary>
		/// Uses the pool choice read from the system property.
		/// </summary>
		public BTContext()
			: this(poolEnabled)
		{
		}

		/// <summary>
		/// enabledObjectPool selects which IObjectPool implementation serves
		/// getCachedPayloadInstance and releasePayload.
		/// </summary>
		public BTContext(bool enabledObjectPool)
		{
			// Set the state flags in the constructor in case we are re-constructing the BTContext within the
			// same thread, in which case the previous BTContext state flags are preserved
			IntWrapper flags = markerMap.get(ThreadUtil.getThreadId(Thread.CurrentThread));
			// An entry exists only if some marker bit is still set for this thread. Each field is
			// restored from its own bit.
			if (flags != null)
			{ // is a known value
				inJMSEntryPackage = flags.getFlag(JMSMask);
				inJBossWSEntry = flags.getFlag(JBossMask);
				inSpringIntegrationMessageChannelReceiveEnclosingEntry = flags.getFlag(SpringIntegrationMask);
				inHttpErrorContext = flags.getFlag(HttpErrorMask);
			}
			else
			{
				inJBossWSEntry = false;
				inJMSEntryPackage = false;
				inSpringIntegrationMessageChannelReceiveEnclosingEntry = false;
				inHttpErrorContext = false;
			}

			// Both header fields start as EMPTY, so getRalbevelHeader calls and
			// popCurrentBTContext never meet null here.
			correlationHeaders = CorrelationHeaders.EMPTY;
			stashCorrelationHeaders = CorrelationHeaders.EMPTY;

			if (logger.IsTraceEnabled)
			{
				logger.Trace($"In Constructor ThreadId {ThreadUtil.getThreadId(Thread.CurrentThread)} inJMSEntryPackage = {inJMSEntryPackage}");
			}

			if (enabledObjectPool)
			{
				payloadPool = new SimpleObjectPool(logger);
			}
			else
			{
				payloadPool = new AlwaysNewObjectPool(logger);
			}
		}

		/// <summary>
		/// Increments and decrements must be paired. Capture stays suppressed while the count is
		/// above zero, so after two increments and one decrement the count is 1 and capture is
		/// still suppressed. The counter has no floor: an unmatched decrement to -1 means the next
		/// increment only returns it to 0.
		/// </summary>
		public virtual void incrementSuppressionNesting()
		{
			suppressionNesting++;
		}

		public virtual void decrementSuppressionNesting()
		{
			suppressionNesting--;
		}

		/// <returns>
		/// Whether call capture for this BTContext is currently suppressed.
		/// Must only be called by the TT assigned to this BTContext.
		/// </returns>
		public virtual bool isCaptureSuppressed()
		{
			return suppressionNesting > 0;
		}

		public virtual void enableDownstreamTransactionDetection()
		{
			disableDetection = false;
		}

		public virtual void disableDownstreamTransactionDetection()
		{
			disableDetection = true;
		}

		public virtual bool isDownstreamTransactionDetectionDisabled()
		{
			return disableDetection;
		}

		/// <summary>
		/// Notifies the thread state with true for a non-null ctc and false for null. When debug
		/// logging is on, clearing it logs the stack summary of the current thread.
		/// </summary>
		public virtual void setCTC(ICurrentTransactionContext ctc)
		{
			this.ctc = ctc;
			
			ThreadInterceptorStateChangeNotifier.getInstance().setTransactionStateForThread(this.ctc != null);

			if (logger.IsDebugEnabled && this.ctc == null)
			{
				logger.Debug("Debug stacktrace during CTC set to null.");
				logger.Debug($"{ThreadUtil.getUnfilteredADStackSummary(ThreadUtil.getStackTrace(Thread.CurrentThread))}");
			}
		}

		public virtual ICurrentTransactionContext getCurrentTransaction()
		{
			return ctc;
		}

		/// <summary>
		/// Clears only the transaction side; crc, correlation headers and the link id stay as they
		/// were.
		/// </summary>
		public virtual void removeTransaction()
		{
			ctc = null;
			subordinateCallCreatesTransaction = false;

			ThreadInterceptorStateChangeNotifier.getInstance().setTransactionStateForThread(false);
		}

		/// <summary>
		/// The link must be cleared before the assignment, because clearLinkedCorrelationHeader
		/// compares the old crc's id. Passing the same reference again changes nothing.
		/// </summary>
		public virtual void setCRC(ICurrentRequestContext crc)
		{
			if (!ReferenceEquals(this.crc, crc))
			{
				// CRC has changed so link from the old one should be cleared
				clearLinkedCorrelationHeader();
				this.crc = crc;
			}
		}

		public virtual ICurrentRequestContext getCurrentRequestContext()
		{
			return crc;
		}

		public virtual void removeRequestContext()
		{
			// The link is cleared while crc is still set, for the same reason. The debug message
			// appears only when headers with a ralbevel header exist but are not linked to this
			// crc.
			if (!clearLinkedCorrelationHeader()
				&& crc != null
				&& correlationHeaders.getRalbevelHeader() != null
				&& logger.IsDebugEnabled)
			{
				// Getting here can imply a Began/Ended pairing problem caused by instrumentation, but not entirely
				// conclusively. It is equally possible that the instrumentation termination did not execute because of,
				// e.g., abnormal JVM shutdown (during which this method can execute) or insufficient finalization (the
				// one case seen in practice, ParallelCompletionService).
				logger.Debug($"Attempted to clear correlation, but crc: {crc} not linked: {correlationHeaders}");
			}
			crc = null;
		}

		/// <returns>True if linked correlation header was found and cleared</returns>
		private bool clearLinkedCorrelationHeader()
		{
			// Matches the current crc's id against the id stored by linkCorrelationHeaderToCRC.
			// Only the headers are dropped; correlationHeaderLinkedToCRCWithId keeps its value.
			if (crc != null && crc.getId() == correlationHeaderLinkedToCRCWithId)
			{
				correlationHeaders = CorrelationHeaders.EMPTY;
				return true;
			}
			return false;
		}

		public virtual IEndUserDataContext getEUMContext()
		{
			return eumContext;
		}

		public virtual void setEUMContext(IEndUserDataContext eumContext)
		{
			this.eumContext = eumContext;
		}

		public virtual IMatchPointPayload getCachedPayloadInstance(Type type)
		{
			// The cast expects the pool to yield an IMatchPointPayload for type; any other object
			// throws InvalidCastException.
			return (IMatchPointPayload)payloadPool.getPooledObject(type);
		}

		public virtual void releasePayload(IMatchPointPayload payload)
		{
			// Hands the payload back to the same pool that getCachedPayloadInstance draws from.
			payloadPool.releasePooledObject(payload);
		}

		public virtual IObjectPool getPayloadPool()
		{
			return payloadPool;
		}

		public virtual void reset()
		{
			// Full reset: drops the crc and the whole service endpoint stack.
			reset(true, true);
		}

		public virtual void reset(bool clearCRC)
		{
			// Keeps a non-empty service endpoint stack, since clearSEP is false.
			reset(clearCRC, false);
		}

		/// <summary>
		/// Leaves eumContext, doNotPropagate, crossAppBreadCrumb, the thread pool fields,
		/// suppressionNesting, the JMS and Spring Integration markers, the stash fields and the BT
		/// names untouched.
		/// </summary>
		public virtual void reset(bool clearCRC, bool clearSEP)
		{
			if (clearCRC)
			{
				crc = null;
			}
			ctc = null;
			disableDetection = false;
			inHttpErrorContext = false;
			correlationHeaders = CorrelationHeaders.EMPTY;
			continuationInfo = null;
			traceContext = null;

			loggerContext.reset();
			inJBossWSEntry = false;
			subordinateCallCreatesTransaction = false;
			correlationHeaderLinkedToCRCWithId = 0;

			// For example, reset(true) with two entries on the stack keeps them, and with zero
			// entries sets the field to null. reset(true, true) drops the stack in both cases.
			if (serviceEndPointADDs != null)
			{
				if (clearSEP)
				{
					serviceEndPointADDs = null;
				}
				else if (serviceEndPointADDs.Count == 0)
				{
					serviceEndPointADDs = null;
				}
			}

			cleanupAnalyticsCollector();

			// Reports no transaction for the thread even when the crc is kept.
			ThreadInterceptorStateChangeNotifier.getInstance().setTransactionStateForThread(false);

			// cleanup the transient BT info at the end of BT.
			endTransientBT();

			// cleanup the live mode BT info at the end of BT.
			endLiveModeBT();

			requiresAsyncRootNodeInCallGraph = false;
			classNameAnchorForCustomRootNodeInCallGraph = null;
			methodNameAnchorForCustomRootNodeInCallGraph = null;
		}

		public virtual CorrelationHeaders getCorrelationHeaders()
		{
			return correlationHeaders;
		}

		/// <summary>
		/// Must only be called by the TT assigned to this BTContext. No other usage is supported.
		/// </summary>
		/// <param name="correlationHeaders">The new <c>CorrelationHeaders</c> object to attach to this <c>BTContext</c> instance.
		/// </param>
		public virtual void setCorrelationHeaders(CorrelationHeaders correlationHeaders)
		{
			if (this.correlationHeaders.getRalbevelHeader() != null && logger.IsDebugEnabled)
			{
				logger.Debug("Correlation header has been set twice.");
			}
			// Null becomes EMPTY, so getRalbevelHeader can be called on correlationHeaders
			// without a null check. Any new headers drop the previous CRC link.
			this.correlationHeaders = correlationHeaders == null ? CorrelationHeaders.EMPTY : correlationHeaders;
			// New headers start unlinked, so linkCorrelationHeaderToCRC has to run again before
			// removeRequestContext or setCRC will clear them.
			correlationHeaderLinkedToCRCWithId = 0;
		}

		public virtual ITransactionContinuationInfo getInProcessCorrelationInfo()
		{
			return continuationInfo;
		}

		public virtual void setInProcessCorrelationInfo(ITransactionContinuationInfo info)
		{
			continuationInfo = info;
		}

		public virtual TraceContext getTraceContext()
		{
			return traceContext;
		}

		public virtual void setTraceContext(TraceContext traceContext)
		{
			this.traceContext = traceContext;
		}

		public virtual RequestLogContext getLoggerContext()
		{
			return loggerContext;
		}

		public virtual bool isInJMSEntryMarker()
		{
			return inJMSEntryPackage;
		}

		public virtual void setJMSEntryMarker(bool value)
		{
			// markerMap is keyed by the calling thread, not by this instance, so the marker
			// setters only work as intended on the owning thread.
			this.setMarkerMap(JMSMask, value);
			inJMSEntryPackage = value;

			if (logger.IsTraceEnabled)
			{
				logger.Trace($"In Setter ThreadId {ThreadUtil.getThreadId(Thread.CurrentThread)} inJMSEntryPackage = {inJMSEntryPackage}");
			}
		}

		public virtual bool isInJBossWSEntryMarker()
		{
			return inJBossWSEntry;
		}

		public virtual void setJBossWSEntryMarker(bool value)
		{
			this.setMarkerMap(JBossMask, value);
			inJBossWSEntry = value;
		}

		public virtual bool isInHttpErrorContext()
		{
			return inHttpErrorContext;
		}

		public virtual void setInHttpErrorContext(bool value)
		{
			this.setMarkerMap(HttpErrorMask, value);
			inHttpErrorContext = value;
		}

		public virtual bool isInSpringIntegrationMessageChannelReceiveEnclosingEntryMarker()
		{
			return inSpringIntegrationMessageChannelReceiveEnclosingEntry;
		}

		public virtual void setSpringIntegrationMessageChannelReceiveEnclosingEntryMarker(bool value)
		{
			this.setMarkerMap(SpringIntegrationMask, value);
			inSpringIntegrationMessageChannelReceiveEnclosingEntry = value;
		}

		/// <summary>
		/// Without an entry, false does nothing and true stores new IntWrapper(mask). For example,
		/// JMS true stores 2, then HttpError true gives 10, JMS false gives 8, and HttpError false
		/// gives 0, which removes the entry.
		/// </summary>
		public virtual void setMarkerMap(int mask, bool value)
		{
			long currentThreadId = ThreadUtil.getThreadId(Thread.CurrentThread);
			IntWrapper flags = markerMap.get(currentThreadId);

			if (flags == null)
			{
				if (value)
				{
					markerMap.put(currentThreadId, new IntWrapper(mask));
				}
			}
			else
			{
				if (flags.setValue(mask, value) == 0)
				{
					markerMap.remove(currentThreadId);
				}
			}
		}

		public virtual bool isSubordinateCallCreatesTransaction()
		{
			return subordinateCallCreatesTransaction;
		}

		public virtual void setSubordinateCallCreatesTransaction(bool subCreatesTransaction)
		{
			subordinateCallCreatesTransaction = subCreatesTransaction;
		}

		/// <summary>
		/// A link is recorded only when both a crc and a ralbevel header exist. Otherwise the
		/// previous link id is kept.
		/// </summary>
		public virtual void linkCorrelationHeaderToCRC()
		{
			if (crc != null && correlationHeaders.getRalbevelHeader() != null)
			{
				// clearLinkedCorrelationHeader later compares against this id.
				correlationHeaderLinkedToCRCWithId = crc.getId();
			}
		}

		public virtual ServiceEndPointADD popServiceEndPoint()
		{
			// Returns null only when no stack exists. An existing but empty stack is passed
			// straight to ArrayStack.pop.
			if (serviceEndPointADDs != null)
			{
				ServiceEndPointADD seADD = (ServiceEndPointADD)serviceEndPointADDs.pop();

				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Popping Service Endpoint {seADD.ToString()}");
				}
				return seADD;
			}
			return null;
		}

		public virtual ServiceEndPointADD peekServiceEndPoint()
		{
			// Returns null both when no stack exists and when the stack is empty.
			if (serviceEndPointADDs != null && serviceEndPointADDs.Count != 0)
			{
				return (ServiceEndPointADD)serviceEndPointADDs.peek();
			}
			return null;
		}

		public virtual void pushServiceEndPoint(ServiceEndPointADD serviceEndPointADD)
		{
			if (serviceEndPointADDs == null)
			{
				serviceEndPointADDs = new ArrayStack();
			}
			serviceEndPointADDs.push(serviceEndPointADD);

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Pushing Service Endpoint: {serviceEndPointADD.ToString()}");
			}
		}

		public virtual int getServiceEndPointStackSize()
		{
			if (serviceEndPointADDs != null)
			{
				return serviceEndPointADDs.Count;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns the field itself, which can be null, not a copy.
		/// </summary>
		public virtual ArrayStack getServiceEndPoints()
		{
			return serviceEndPointADDs;
		}

		public virtual IAnalyticsAutoDataCollector getAnalyticsAutoDataCollector()
		{
			// Asks the provider each time; the result is not stored in this context.
			return AnalyticsAutoDataCollectorProvider.getProviderInstance().acquireAutoDataCollector();
		}
		public virtual IAnalyticsCollector getAnalyticsCollector()
		{
			// The first call acquires a collector and later calls return the same one, until
			// cleanup or releaseAnalyticsCollectorToCaller clears the field.
			if (analyticsCollector == null)
				analyticsCollector = AnalyticsCollectorFactory.getInstance().acquireAnalyticsCollector();
			return analyticsCollector;
		}

		public virtual void setAnalyticsCollector(IAnalyticsCollector analyticsCollector)
		{
			IAnalyticsCollector oldCollector = this.analyticsCollector;
			// A null argument is ignored. Otherwise the new collector is stored and the previous
			// one, which may be null, is released to the factory.
			if (analyticsCollector != null)
			{
				// release the original collector first.
				this.analyticsCollector = analyticsCollector;
				AnalyticsCollectorFactory.getInstance().releaseAnalyticsCollector(oldCollector);
			}
		}

		public virtual void anteMortemCleanup()
		{
			// Runs the same release that reset performs, so a context that never reaches reset
			// still returns its collector.
			this.cleanupAnalyticsCollector();
		}

		private void cleanupAnalyticsCollector()
		{
			AnalyticsCollectorFactory.getInstance().releaseAnalyticsCollector(analyticsCollector);
			analyticsCollector = null;
		}

		public virtual void releaseAnalyticsCollectorToCaller()
		{
			// Forgets the collector without releasing it to the factory, so releasing it is left
			// to whoever now holds it. The next getAnalyticsCollector acquires a fresh one.
			analyticsCollector = null;
		}

		public virtual bool isInsideTransientBT()
		{
			return insideTransientBT;
		}

		public virtual void setInsideTransientBT(bool insideTransientBT)
		{
			this.insideTransientBT = insideTransientBT;
		}

		public virtual String getTransientBTName()
		{
			return transientBTName;
		}

		public virtual void setTransientBTName(String transientBTName)
		{
			this.transientBTName = transientBTName;
		}

		public virtual bool isRequiresAsyncRootNodeInCallGraph()
		{
			return requiresAsyncRootNodeInCallGraph;
		}

		public virtual void setRequiresCustomRootNodeInCallGraph(bool requiresAsyncRootNodeInCallGraph)
		{
			this.requiresAsyncRootNodeInCallGraph = requiresAsyncRootNodeInCallGraph;
		}

		public virtual String getClassNameAnchorForCustomRootNodeInCallGraph()
		{
			return classNameAnchorForCustomRootNodeInCallGraph;
		}

		public virtual void setClassNameAnchorForCustomRootNodeInCallGraph(String className)
		{
			classNameAnchorForCustomRootNodeInCallGraph = className;
		}

		public virtual String getMethodNameAnchorForCustomRootNodeInCallGraph()
		{
			return methodNameAnchorForCustomRootNodeInCallGraph;
		}

		public virtual void setMethodNameAnchorForCustomRootNodeInCallGraph(String methodName)
		{
			methodNameAnchorForCustomRootNodeInCallGraph = methodName;
		}

		public virtual bool isSetupForTransientBTIdentification()
		{
			// True once at least one initial name has been added and not cleared.
			return initialNamesForTransientBTs != null && initialNamesForTransientBTs.Count > 0;
		}

		public virtual ServletRequest getServletRequestForDeferredTransientBTIdentification()
		{
			return servletRequestForDeferredTransientBTIdentification;
		}

		public virtual void setServletRequestForDeferredTransientBTIdentification(ServletRequest servletRequest)
		{
			this.servletRequestForDeferredTransientBTIdentification = servletRequest;
		}

		public virtual void addInitialNameForDeferredTransientBTIdentification(String initialNameForTransientBT)
		{
			if (initialNamesForTransientBTs == null)
			{
				initialNamesForTransientBTs = new List<String>();
			}
			initialNamesForTransientBTs.Add(initialNameForTransientBT);
		}

		public virtual IList<String> getInitialNamesForDeferredTransientBTIdentification()
		{
			return initialNamesForTransientBTs;
		}

		public virtual void clearInitialNamesForDeferredTransientBTIdentification()
		{
			initialNamesForTransientBTs = null;
		}

		public virtual IList<IMatchPointRule> getServletMatchRulesForTransientBT()
		{
			return servletMatchRulesForTransientBT;
		}

		public virtual void addServletMatchRuleForTransientBT(IMatchPointRule servletRuleForTransientBT)
		{
			if (servletMatchRulesForTransientBT == null)
			{
				servletMatchRulesForTransientBT = new List<IMatchPointRule>();
			}
			servletMatchRulesForTransientBT.Add(servletRuleForTransientBT);
		}

		public virtual void clearServletMatchRulesForTransientBT()
		{
			servletMatchRulesForTransientBT = null;
		}

		public virtual bool isServletRequestCallMustNameTransientBT()
		{
			return servletRequestCallMustNameTransientBT;
		}

		public virtual void setServletRequestCallMustNameTransientBT(bool servletRequestCallMustNameTransientBT)
		{
			this.servletRequestCallMustNameTransientBT = servletRequestCallMustNameTransientBT;
		}

		public virtual void deferTransactionIdentificationForTransientBT(ServletMatchRule matchPointRule, String initialName, bool waitForServletParams, ServletRequest servletRequest)
		{
			// The rule and name are appended, so repeated calls build lists. The flag and servlet
			// request are overwritten by the latest call.
			addServletMatchRuleForTransientBT(matchPointRule);
			addInitialNameForDeferredTransientBTIdentification(initialName);
			setServletRequestCallMustNameTransientBT(waitForServletParams);
			setServletRequestForDeferredTransientBTIdentification(servletRequest);
		}

		public virtual void endTransientBT()
		{
			// Clears every transient-BT field except transientBTName.
			setInsideTransientBT(false);
			setServletRequestCallMustNameTransientBT(false);
			clearServletMatchRulesForTransientBT();
			clearInitialNamesForDeferredTransientBTIdentification();
			setServletRequestForDeferredTransientBTIdentification(null);
		}

		// live mode BT
		public virtual bool isInsideLiveModeBT()
		{
			return insideLiveModeBT;
		}

		public virtual void setInsideLiveModeBT(bool insideLiveModeBT)
		{
			this.insideLiveModeBT = insideLiveModeBT;
		}

		public virtual String getLiveModeBTName()
		{
			return liveModeBTName;
		}

		public virtual void setLiveModeBTName(String liveModeBTName)
		{
			this.liveModeBTName = liveModeBTName;
		}

		public virtual ServletRequest getServletRequestForDeferredLiveModeBTIdentification()
		{
			return servletRequestForDeferredLiveModeBTIdentification;
		}

		public virtual void setServletRequestForDeferredLiveModeBTIdentification(ServletRequest servletRequestForDeferredLiveModeBTIdentification)
		{
			this.servletRequestForDeferredLiveModeBTIdentification = servletRequestForDeferredLiveModeBTIdentification;
		}

		public virtual bool isSetupForLiveModeBTIdentification()
		{
			return initialNamesForLiveModeBTs != null && initialNamesForLiveModeBTs.Count > 0;
		}

		public virtual void addInitialNameForDeferredLiveModeBTIdentification(String initialNameForLiveModeBTs)
		{
			if (initialNamesForLiveModeBTs == null)
			{
				initialNamesForLiveModeBTs = new List<String>();
			}
			initialNamesForLiveModeBTs.Add(initialNameForLiveModeBTs);
		}

		public virtual IList<String> getInitialNamesForDeferredLiveModeBTIdentification()
		{
			return initialNamesForLiveModeBTs;
		}

		public virtual void clearInitialNamesForDeferredLiveModeBTIdentification()
		{
			initialNamesForLiveModeBTs = null;
		}

		public virtual IList<IMatchPointRule> getServletMatchRulesForLiveModeBT()
		{
			return servletMatchRulesForLiveModeBT;
		}

		public virtual void addServletMatchRuleForLiveModeBT(IMatchPointRule servletMatchRuleForLiveModeBT)
		{
			if (servletMatchRulesForLiveModeBT == null)
			{
				servletMatchRulesForLiveModeBT = new List<IMatchPointRule>();
			}
			servletMatchRulesForLiveModeBT.Add(servletMatchRuleForLiveModeBT);
		}

		public virtual void clearServletMatchRulesForLiveModeBT()
		{
			servletMatchRulesForLiveModeBT = null;
		}

		public virtual bool isServletRequestCallMustNameLiveModeBT()
		{
			return servletRequestCallMustNameLiveModeBT;
		}

		public virtual void setServletRequestCallMustNameLiveModeBT(bool servletRequestCallMustNameLiveModeBT)
		{
			this.servletRequestCallMustNameLiveModeBT = servletRequestCallMustNameLiveModeBT;
		}

		public virtual void deferTransactionIdentificationForLiveModeBT(ServletMatchRule matchPointRule, String initialName, bool waitForServletParams, ServletRequest servletRequest)
		{
			// Same pattern as the transient version, using the live-mode lists and fields.
			addServletMatchRuleForLiveModeBT(matchPointRule);
			addInitialNameForDeferredLiveModeBTIdentification(initialName);
			setServletRequestCallMustNameLiveModeBT(waitForServletParams);
			setServletRequestForDeferredLiveModeBTIdentification(servletRequest);
		}

		public virtual void endLiveModeBT()
		{
			// Clears every live-mode field except liveModeBTName.
			setInsideLiveModeBT(false);
			setServletRequestCallMustNameLiveModeBT(false);
			clearServletMatchRulesForLiveModeBT();
			clearInitialNamesForDeferredLiveModeBTIdentification();
			setServletRequestForDeferredLiveModeBTIdentification(null);
		}

		public virtual bool isDoNotPropagate()
		{
			return doNotPropagate;
		}

		public virtual void setDoNotPropagate(bool doNotPropogate)
		{
			this.doNotPropagate = doNotPropogate;
		}

		public virtual CrossAppBreadCrumb getCrossAppBreadCrumb()
		{
			return crossAppBreadCrumb;
		}

		public virtual void setCrossAppBreadCrumb(CrossAppBreadCrumb crossAppBreadCrumb)
		{
			// For example, with a crumb A stored, setting B is ignored, setting null clears A, and
			// then setting B stores it.
			if (this.crossAppBreadCrumb == null || crossAppBreadCrumb == null)
			{
				this.crossAppBreadCrumb = crossAppBreadCrumb;
			}
		}

		public virtual IThreadPoolResource getThreadPoolResourceRunningOnThread()
		{
			return threadPoolResource;
		}

		public virtual void setThreadPoolResourceRunningOnThread(IThreadPoolResource threadPoolResource)
		{
			this.threadPoolResource = threadPoolResource;
		}

		public virtual long getTimeWaitingForThreadPool()
		{
			return timeWaitingForThreadPool;
		}

		public virtual void setTimeWaitingForThreadPool(long timeWaitingForThreadPool)
		{
			this.timeWaitingForThreadPool = timeWaitingForThreadPool;
		}

		public virtual long fetchBusinessTransactionId()
		{
			// Reads the current ctc.
			return getBusinessTransactionId(ctc);
		}

		/// <summary>
		/// use this method to fetch the BT id when we do not want to use the concrete BT method
		/// auto data capture needs use this method to overcome recursion issues.
		/// </summary>
		/// <param name="ctc"><text>ICurrentTransactionContext</text></param>
		/// <returns>Business Transaction ID</returns>
		private static long getBusinessTransactionId(ICurrentTransactionContext ctc)
		{
			// -1 means no id was found, for example when ctc is null or neither transaction yields
			// an id.
			long btId = -1;
			if (ctc == null)
			{
				return btId;
			}
			if (ctc.getTransaction() != null)
			{
				btId = ctc.getTransaction().getId();
			}
			//added to deal with the snapshot onmethodbegin ordering problem.
			if (btId == -1 && ctc.getOriginalCTC() != null)
			{
				// Falls back to the original ctc's transaction only when the current one gave no
				// id.
				btId = ctc.getOriginalCTC().getTransaction().getId();
			}
			return btId;
		}

		/// <summary>
		/// Hold a single level: stashing again before popping overwrites both saved values.
		/// </summary>
		private ICurrentTransactionContext stashedCtc;
		private CorrelationHeaders stashCorrelationHeaders;

		public virtual void stashCurrentBTContext()
		{
			// Requires a ctc. Stashing also empties the correlation headers but leaves crc and the
			// link id alone.
			if (ctc == null)
			{
				throw new InvalidOperationException("ctc is null when stashed");
			}

			stashedCtc = ctc;
			stashCorrelationHeaders = correlationHeaders;

			ctc = null;
			correlationHeaders = CorrelationHeaders.EMPTY;
		}

		public virtual void popCurrentBTContext()
		{
			// Requires ctc to be clear. Popping without an earlier stash leaves ctc null and the
			// headers EMPTY.
			if (ctc != null)
			{
				throw new InvalidOperationException("ctc is not null when pop " + ctc);
			}

			ctc = stashedCtc;
			correlationHeaders = stashCorrelationHeaders;

			stashedCtc = null;
			stashCorrelationHeaders = CorrelationHeaders.EMPTY;
		}
	}
}
