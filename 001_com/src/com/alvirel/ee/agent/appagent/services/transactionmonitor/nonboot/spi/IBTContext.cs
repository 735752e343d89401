using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.boot.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.util.collection.hppc;
using com.alvirel.ee.agent.util.pool;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.collections;
using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	/// <summary>
	/// Per-thread state for the business transaction being followed: the current transaction and
	/// request contexts, correlation data, entry markers, service end point stack and deferred
	/// naming state for transient and live mode transactions.
	/// </summary>
	public interface IBTContext : AnteMortemCleanable
	{

		IAnalyticsAutoDataCollector getAnalyticsAutoDataCollector();

		IAnalyticsCollector getAnalyticsCollector();

		void setAnalyticsCollector(IAnalyticsCollector analyticsCollector);

		void releaseAnalyticsCollectorToCaller();

		/// <summary>
		/// Prevents future automatic capture of downstream business transactions and enables snapshot capture for the current transaction
		/// </summary>
		void enableDownstreamTransactionDetection();

		/// <summary>
		/// Prevents automatic capture of downstream business transactions and disables snapshot capture for the current transaction
		/// Used in conjunction with <seealso cref="IBTContext.enableDownstreamTransactionDetection()"/> to override snapshot policy for the current transaction.
		///
		/// e.g. 
		///  Custom interceptor with a servlet rule that detects login operation of a web app. 
		///  web app calls httpfilter in the case of an authentication error.
		///  login transaction picks up errors tagged on the httpfilter transaction and triggers an (error) snapshot.
		///  To prevent this error occurring, call disableDownstreamTransactionDetection() prior to executing the snapshot call.
		/// </summary>
		void disableDownstreamTransactionDetection();

		/// <summary>
		/// True after disableDownstreamTransactionDetection() until
		/// enableDownstreamTransactionDetection() is called again.
		/// </summary>
		bool isDownstreamTransactionDetectionDisabled();

		/// <summary>
		/// increments the snapshot capture suppression counter
		/// Nesting is used in cases such as reentrant layering apis (storage).
		/// </summary>
		void incrementSuppressionNesting();

		/// <summary>
		/// decrements the snapshot capture suppression counter
		/// Nesting is used in cases such as reentrant layering apis (storage).
		/// </summary>
		void decrementSuppressionNesting();

		/// <summary>
		/// returns true of capture has been suppressed.
		/// Note that capture may be suppressed by enableDownstreamTransactionDetection() or nested downstream snapshot related call seq.
		/// </summary>
		bool isCaptureSuppressed();

		/// <summary>
		/// The transaction context and the request context are held separately, so one can be
		/// cleared while the other stays in place.
		/// </summary>
		void setCTC(ICurrentTransactionContext ctc);
		ICurrentTransactionContext getCurrentTransaction();
		void removeTransaction();
		void setCRC(ICurrentRequestContext crc);
		ICurrentRequestContext getCurrentRequestContext();
		void removeRequestContext();
		IEndUserDataContext getEUMContext();
		void setEUMContext(IEndUserDataContext eumContext);

		/// <summary>
		/// Parameterless form of reset; the overload chooses whether the request context and the
		/// service end point stack are cleared too.
		/// </summary>
		void reset();
		/// <summary>
		/// Passing false for clearCRC or clearSEP keeps that state for a later call on the same
		/// thread.
		/// </summary>
		void reset(bool clearCRC, bool clearSEP);
		/// <summary>
		/// Payloads are pooled per context; return a payload here once it is no longer referenced
		/// so getCachedPayloadInstance can hand it out again.
		/// </summary>
		void releasePayload(IMatchPointPayload payload);
		/// <summary>
		/// Returns a payload instance of the given type from the cache, so callers must not assume
		/// it is newly constructed.
		/// </summary>
		IMatchPointPayload getCachedPayloadInstance(Type type);

		CorrelationHeaders getCorrelationHeaders();
		void setCorrelationHeaders(CorrelationHeaders header);

		ITransactionContinuationInfo getInProcessCorrelationInfo();
		void setInProcessCorrelationInfo(ITransactionContinuationInfo info);

		TraceContext getTraceContext();
		void setTraceContext(TraceContext traceContext);

		/// <summary>
		/// Entry markers flag that the thread is already inside an entry of that kind, so nested
		/// entries of the same kind can be told apart from new ones.
		/// </summary>
		bool isInJMSEntryMarker();
		void setJMSEntryMarker(bool value);

		bool isInJBossWSEntryMarker();
		void setJBossWSEntryMarker(bool value);

		bool isInHttpErrorContext();
		void setInHttpErrorContext(bool value);

		bool isInSpringIntegrationMessageChannelReceiveEnclosingEntryMarker();
		void setSpringIntegrationMessageChannelReceiveEnclosingEntryMarker(bool value);

		RequestLogContext getLoggerContext();

		bool isSubordinateCallCreatesTransaction();
		void setSubordinateCallCreatesTransaction(bool subCreatesTransaction);
		/// <summary>
		/// Ties the stored correlation headers to the current request context; call it after
		/// setCRC, since it needs a request context to link to.
		/// </summary>
		void linkCorrelationHeaderToCRC();

		//// Service End Point Methods

		ServiceEndPointADD popServiceEndPoint();
		/// <summary>
		/// Service end points are kept as a stack so that nested end points unwind in reverse
		/// order; every push should be matched by a pop.
		/// </summary>
		void pushServiceEndPoint(ServiceEndPointADD serviceEndPointADD);
		/// <summary>
		/// Reads the top of the stack without removing it.
		/// </summary>
		ServiceEndPointADD peekServiceEndPoint();
		int getServiceEndPointStackSize();
		ArrayStack getServiceEndPoints();

		//// TransientBT Methods

		bool isInsideTransientBT();
		/// <summary>
		/// While inside a transient transaction, its name and match rules are kept on this context
		/// until endTransientBT() clears them.
		/// </summary>
		void setInsideTransientBT(bool insideTransientBT);

		string getTransientBTName();
		void setTransientBTName(string transientBTName);

		bool isRequiresAsyncRootNodeInCallGraph();

		/// <summary>
		/// The parameter name refers to an async root node while the method name says custom root
		/// node; both describe the same flag read by isRequiresAsyncRootNodeInCallGraph().
		/// </summary>
		void setRequiresCustomRootNodeInCallGraph(bool requiresAsyncRootNodeInCallGraph);

		string getClassNameAnchorForCustomRootNodeInCallGraph();

		void setClassNameAnchorForCustomRootNodeInCallGraph(string customRootNodeClassName);

		string getMethodNameAnchorForCustomRootNodeInCallGraph();

		void setMethodNameAnchorForCustomRootNodeInCallGraph(string customRootNodeClassName);

		void endTransientBT();
		/// <summary>
		/// Records the rule, initial name and request so the transient transaction can be named
		/// later, once servlet parameters are available if waitForServletParams is true.
		/// </summary>
		void deferTransactionIdentificationForTransientBT(ServletMatchRule matchPointRule, string initialName, bool waitForServletParams, ServletRequest servletRequest);

		//// End of TransientBT methods

		bool isInsideLiveModeBT();
		/// <summary>
		/// Live mode state mirrors the transient state: rules and initial names are gathered and
		/// then resolved by the deferred identification call.
		/// </summary>
		void setInsideLiveModeBT(bool insideLiveModeBT);

		string getLiveModeBTName();
		void setLiveModeBTName(string liveModeBTName);


		ServletRequest getServletRequestForDeferredLiveModeBTIdentification();

		void setServletRequestForDeferredLiveModeBTIdentification(ServletRequest servletRequestForDeferredLiveModeBTIdentification);

		/// <summary>
		/// True once deferred live mode identification has been set up.
		/// </summary>
		bool isSetupForLiveModeBTIdentification();

		void addInitialNameForDeferredLiveModeBTIdentification(string initialNameForLiveModeBTs);

		IList<string> getInitialNamesForDeferredLiveModeBTIdentification();

		void clearInitialNamesForDeferredLiveModeBTIdentification();

		IList<IMatchPointRule> getServletMatchRulesForLiveModeBT();

		void addServletMatchRuleForLiveModeBT(IMatchPointRule servletMatchRuleForLiveModeBT);

		void clearServletMatchRulesForLiveModeBT();

		bool isServletRequestCallMustNameLiveModeBT();

		void setServletRequestCallMustNameLiveModeBT(bool servletRequestCallMustNameLiveModeBT);

		void endLiveModeBT();

		/// <summary>
		/// Defers the identification of the live mode BT until the server request rule is evaluated.
		/// </summary>
		/// <param name="matchPointRule"> The servlet match rule to evaluate</param>
		/// <param name="initialName"> The initial name of the live mode BT.</param>
		/// <param name="waitForServletParams"> Determines whether to wait for servlet params. </param>
		/// <param name="servletRequest"> The request to match on </param>
		void deferTransactionIdentificationForLiveModeBT(ServletMatchRule matchPointRule, string initialName, bool waitForServletParams, ServletRequest servletRequest);

		/// <summary>
		/// Transient match rules and initial names build up across calls; clear them when the
		/// transient transaction ends so stale rules are not reused.
		/// </summary>
		void addServletMatchRuleForTransientBT(IMatchPointRule servletRuleForTransientBT);

		void clearServletMatchRulesForTransientBT();

		IList<IMatchPointRule> getServletMatchRulesForTransientBT();

		void addInitialNameForDeferredTransientBTIdentification(string initialNameForTransientBT);

		IList<string> getInitialNamesForDeferredTransientBTIdentification();

		void clearInitialNamesForDeferredTransientBTIdentification();

		void setServletRequestCallMustNameTransientBT(bool servletRequestCallMustNameTransientBT);
		bool isServletRequestCallMustNameTransientBT();

		/// <summary>
		/// True once deferred transient identification has been set up.
		/// </summary>
		bool isSetupForTransientBTIdentification();

		ServletRequest getServletRequestForDeferredTransientBTIdentification();

		void setServletRequestForDeferredTransientBTIdentification(ServletRequest servletRequest);

		/// <summary>
		/// When set, correlation data is not passed on to downstream calls.
		/// </summary>
		bool isDoNotPropagate();
		void setDoNotPropagate(bool doNotPropogate);

		CrossAppBreadCrumb getCrossAppBreadCrumb();

		void setCrossAppBreadCrumb(CrossAppBreadCrumb crossAppBreadCrumb);

		void setThreadPoolResourceRunningOnThread(IThreadPoolResource threadPoolResource);
		/// <summary>
		/// Time spent waiting for the thread pool that now runs this thread, kept alongside that
		/// pool resource.
		/// </summary>
		void setTimeWaitingForThreadPool(long timeWaitingForThreadPool);

		long getTimeWaitingForThreadPool();

		IThreadPoolResource getThreadPoolResourceRunningOnThread();
		IObjectPool getPayloadPool();

		/// <summary>
		/// Yields the id of the business transaction held by this context.
		/// </summary>
		long fetchBusinessTransactionId();

		/// <summary>
		/// Saves the current context so a nested transaction can run on the same thread;
		/// popCurrentBTContext restores it, so the two calls must be paired.
		/// </summary>
		void stashCurrentBTContext();

		void popCurrentBTContext();
	}
}
