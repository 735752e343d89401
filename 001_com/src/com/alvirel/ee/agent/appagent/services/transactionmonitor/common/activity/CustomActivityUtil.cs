/*
 * Handles the custom-activity side of transaction correlation: it writes correlation headers into
 * payload objects, tracks or looks up in-process correlation info keyed by payload objects, and
 * records the hand-off as an asynchronous exit call in the snapshot call graph. A sending point
 * either writes a header through a configured field or method (setUpOutgoingCorrelationInfo,
 * decoratePayloadWithInProcessCorrelationInfo), or registers a downstream context against the
 * payload with the transaction monitor (trackInProcessCorrelationInfoUsingPayload). A receiving
 * point then reads the header back, or looks up and optionally consumes the tracked info
 * (findCorrelationInfo). Both sides read the same CustomActivityContext settings: access type,
 * field or method name, parameter types, header key and key comparison. The class also holds
 * caller-chain and header-string helpers, activity naming rules and a per-thread exclusion check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	public class CustomActivityUtil {

		/// <summary>
		/// Used by the private header and context builders below, which get no logger parameter;
		/// the public methods log through the logger they are given.
		/// </summary>
		private static readonly ILogger utilLogger = new LazyLogger("com.alvirel.tm.correlation.customactivity.CustomActivityUtil");

		/// <summary>
		/// Caches, per thread, the outcome of isExcludedThread. It stays unset (null) until that
		/// method first runs on the thread.
		/// </summary>
		private static readonly ClearableThreadLocal<bool?> excludedThread = new ClearableThreadLocal<bool?>();

		private const string DEFAULT_DETAIL_STRING = "Asynchronous activity identified";
		private const string SUCCESSFUL_CORRELATION_HEADER_WRITE = "Successfully wrote correlation header: ";

		/// <summary>
		/// Plain substring test on the raw header, so "notxdetect=true" anywhere in the string
		/// disables detection. In every other case detection is switched back on, so the call
		/// always leaves the monitor in a known state.
		/// </summary>
		public static bool checkAndDisableDownStreamTxDetection(string correlationHeader, TransactionMonitor transactionMonitor, ILogger logger) {
			if (correlationHeader.Contains("notxdetect=true")) {
				disableDownStreamTransactionDetection("Disabling downstream tx detection as set in correlation header", transactionMonitor, logger);
				return true;
			}
			transactionMonitor.enableDownstreamTransactionDetection();
			return false;
		}

		/// <summary>
		/// Reference comparison against the shared marker instance, which
		/// createLegacyDownstreamContext hands out when the sending transaction was not registered.
		/// Any other info, including null, re-enables detection.
		/// </summary>
		public static bool checkAndDisableDownStreamTxDetection(ITransactionContinuationInfo continuationInfo, ILogger logger, TransactionMonitor transactionMonitor) {
			if (TransactionIdentificationContext.disableDownStreamTxDetectionMarker == continuationInfo) {
				disableDownStreamTransactionDetection("Disabling downstream tx detection as set in continuation info", transactionMonitor, logger);
				return true;
			}
			transactionMonitor.enableDownstreamTransactionDetection();
			return false;
		}

		/// <summary>
		/// When a request context exists, detection is turned off only for that request's entry
		/// point type and business transaction type. Without one, the call falls back to the
		/// monitor-level disable method.
		/// </summary>
		public static void disableDownStreamTransactionDetection(string reason, TransactionMonitor transactionMonitor, ILogger logger) {
			ICurrentRequestContext currentRequestContext = transactionMonitor.getCurrentRequestContext();
			if (currentRequestContext != null) {
				transactionMonitor.disableTransactionDetectionForCurrentRequest(currentRequestContext.getEntryPointType(), currentRequestContext.getBusinessTransactionType());
			}
			else {
				transactionMonitor.disableDownstreamTransactionDetection();
			}

			if (logger.IsDebugEnabled) {
				logger.Debug(reason);
			}
		}

		/// <summary>
		/// Resolves the incoming correlation info from an extracted payload. Without a payload
		/// operation config, it returns whatever trackCorrelationInfo stored for this payload,
		/// consuming the entry if the context says so. With a config (tag-and-follow), it validates
		/// the correlation point and then reads the header the sender wrote: through a field,
		/// through a getter chain, or through a method called with the header key. It returns null
		/// for a null payload, a failed validation or an unknown access type. Any exception is
		/// logged and also turns into null.
		/// </summary>
		public static object findCorrelationInfoUsingPayload(CustomActivityContext activityContext, object invokedObject, object payload, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, TransactionMonitor transactionMonitor, ILogger logger) {
			try {
				bool isTraceEnabled = logger.IsTraceEnabled;
				if (isTraceEnabled) {
					logger.Trace($"Found payload : {payload}");
					if (payload != null) {
						logger.Trace($"   payload class: {ReflectionUtilityCommon.getName(payload.GetType())}");
					}
				}

				if (payload != null) {
					// The in-process path skips the correlation point validator; only the
					// tag-and-follow path below checks it.
					if (!activityContext.hasPayloadOperationConfig()) {
						ITransactionContinuationInfo correlationInfo = lookupInstanceForCorrelationInfo(transactionMonitor, payload, activityContext.shouldConsumePayloadOnLookup(), activityContext.getKeyComparisonType());;
						if (isTraceEnabled) {
							logger.Trace($"Looking up in-process correlation info, found: {correlationInfo}");
						}
						return correlationInfo;
					}
					logger.Trace("finding payload operation (tag-and-follow)");
					if (!isValid(activityContext.getCorrelationPointValidatorConfig(), invokedObject, className, methodName, paramValues, thrownException, returnValue)) {
						if (isTraceEnabled) {
							logger.Trace("CorrelationPointValidation failed. No correlation info will be discovered");
						}
						return null;
					}
					// Access type is matched case-insensitively here, unlike decoratePayload,
					// which uses an exact match.
					if (StringOperations.eqIgnoresCase("field", activityContext.getAccessType())) {
						return ReflectionUtility.getField(payload, activityContext.getFieldName());
					}
					if (StringOperations.eqIgnoresCase("method", activityContext.getAccessType())) {
						Type[] paramClasses = activityContext.getParamClasses();
						string accessMethod = activityContext.getAccessMethod();
						// With no parameter types, the access method is treated as a getter name,
						// possibly a chain, and resolved recursively. An invalid gatherer result
						// is only logged, and the response is returned either way.
						if (paramClasses == null) {
							DataGathererErrorCheck errorCheck = new DataGathererErrorCheck();
							object response = ReflectionUtility.invokeSimpleGetterRecursiveWithString(payload, accessMethod, errorCheck, true);
							if (logger.IsDebugEnabled) {
								if (!errorCheck.isValid()) {
									logger.Debug($"Invalid data gatherer result = [{errorCheck}]");
								}
								logger.Debug($"Result from getter-chain = [{response}]");
							}
							return response;
						}
						else {
							// With parameter types, the method is called with a single argument,
							// the header key. This mirrors the two-parameter setter shape in
							// decoratePayload, where the key comes first.
							object headerKey = getHeaderKey(activityContext);
							return ReflectionUtility.invokeMethod(payload, accessMethod, paramClasses, new object[] { headerKey });
						}
					}
				}
			}
			catch (Exception t) {
				logger.Error(t, "Error finding correlation info ");
			}
			return null;
		}

		/// <summary>
		/// Under BY_VALUE, removal is done as a consuming lookup whose result is thrown away. A
		/// null comparison type is not BY_VALUE, so it takes the identity-keyed remove.
		/// </summary>
		public static void removeInstanceForCorrelation(TransactionMonitor txMonitor, object invokedObject, KeyComparison? comparisonType) {
			if (KeyComparison.BY_VALUE.Equals(comparisonType)) {
				txMonitor.lookupInstanceForCorrelationInfoByValue(invokedObject, true);
				return;
			}
			txMonitor.removeInstanceForCorrelationInfo(invokedObject);
		}

		/// <summary>
		/// The consumePayload flag is passed through, so the same entry may be found again by a
		/// later call when it is false.
		/// </summary>
		public static ITransactionContinuationInfo lookupInstanceForCorrelationInfo(TransactionMonitor txMonitor, object invokedObject, bool consumePayload, KeyComparison? comparisonType) {
			if (KeyComparison.BY_VALUE.Equals(comparisonType)) {
				return txMonitor.lookupInstanceForCorrelationInfoByValue(invokedObject, consumePayload);
			}

			return txMonitor.withdrawInstanceForCorrelationInfo(invokedObject, consumePayload);
		}

		/// <summary>
		/// Read-only variant: under BY_VALUE it always passes false so the entry is kept, and
		/// otherwise it uses locate rather than withdraw.
		/// </summary>
		public static ITransactionContinuationInfo locateCorrelationInfo(TransactionMonitor txMonitor, object invokedObject, KeyComparison? comparisonType) {
			if (KeyComparison.BY_VALUE.Equals(comparisonType)) {
				return txMonitor.lookupInstanceForCorrelationInfoByValue(invokedObject, false);
			}

			return txMonitor.locateInstanceForCorrelationInfo(invokedObject);
		}

		/// <summary>
		/// Extracts the payload from the target, parameters or return value using the payload
		/// pointer config, then delegates. Errors during extraction are logged and give null, the
		/// same as errors inside the delegate.
		/// </summary>
		public static object findCorrelationInfo(CustomActivityContext activityContext, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, TransactionMonitor transactionMonitor, ILogger logger) {
			try {
				object objectForMethod = InstrumentationPointUtil.extractObjectForMethod(invokedObject, className, methodName, paramValues, returnValue, activityContext.getPayloadPointerConfig());
				return findCorrelationInfoUsingPayload(activityContext, invokedObject, objectForMethod, className, methodName, paramValues, thrownException, returnValue, transactionMonitor, logger);
			}
			catch (Exception t) {
				logger.Error(t, "Error finding correlation info ");
			}
			return null;
		}

		/// <summary>
		/// Strips the wrapper that trackInProcessCorrelationInfoUsingPayload adds inside a
		/// transient business transaction. Any other object, including null, is returned as is. The
		/// inner context may itself be null.
		/// </summary>
		public static object unwrapTransactionIdentificationContext(object correlationInfo) {
			if (correlationInfo is TransientTransactionIdentificationContextWrapper) {
				return ((TransientTransactionIdentificationContextWrapper)correlationInfo).getInnerTransactionIdentificationContext();
			}
			return correlationInfo;
		}

		/// <summary>
		/// The input list is changed in place and returned, except when it is empty; then a new
		/// one-link list is returned. Example: chain [A-&gt;B], addId 42, component "C" gives
		/// [A-&gt;B, C/"42"]. If the last link captures a thread fork, that link's latest thread
		/// add id becomes "42" and no link is added.
		/// </summary>
		public static IList<ComponentLink> getCallerChainWithAddId(IList<ComponentLink> callerChain, long? addId, string componentIDString) {
			if (callerChain.Count == 0) {
				return new List<ComponentLink> {
					new ComponentLink (componentIDString, Convert.ToString (addId))
				};
			}
			ComponentLink componentLink = callerChain[callerChain.Count - 1];
			if (componentLink.isCapturingThreadFork()) {
				//Special case, if the callerchain is of the type A -> B -> [T] - > C i.e. of the type ComponentLink -> ComponentLink -> ThreadForkComponentLink -> ComponentLink
				//then we should not create a new ComponentLink as a result of the addId update.
				componentLink.setLatestThreadAddId(Convert.ToString(addId));
				//Return the unmodified callerChain
			}
			else {
				callerChain.Add(new ComponentLink(componentIDString, Convert.ToString(addId)));
			}
			return callerChain;
		}

		/// <summary>
		/// The returned chain is set back even when it is the same list object, so the info always
		/// holds the updated chain.
		/// </summary>
		public static void updateCorrelationInfoWithAddId(long? addId, ITransactionContinuationInfo continuationInfo, string componentIDString) {
			IList<ComponentLink> newChain = getCallerChainWithAddId(continuationInfo.getCallerChain(), addId, componentIDString);
			continuationInfo.setCallerChain(newChain);
		}

		/// <summary>
		/// clonedCallerChain - will create a clone of the callerchain and return it (therefore we won't be passing the same object instance to the next tier).
		/// </summary>
		/// <returns>The cloned caller chain.</returns>
		/// <param name="original">Original.</param>
		public static IList<ComponentLink> clonedCallerChain(IList<ComponentLink> original) {
			// A null input gives null and an empty list gives an empty list. Each link is rebuilt
			// from its five fields, so the next tier shares no ComponentLink instances with this
			// one.
			IList<ComponentLink> cloned = null;
			if (original != null) {
				cloned = new List<ComponentLink>(original.Count);
				foreach (ComponentLink oLink in original) {
					cloned.Add(new ComponentLink(oLink.getFromComponentID(), oLink.getLatestThreadAddId(), oLink.getToComponentID(),
						oLink.getExitPointType(), oLink.getExitPointSubType()));
				}
			}
			return cloned;
		}

		/// <summary>
		/// Round-trips the header through the parser so the "tcip" entry is added, or replaced if
		/// already present, while the other entries are kept.
		/// </summary>
		public static string updateCorrelationInfoWithAddId(long? addId, string correlationHeader) {
			CorrelationHeader parser = new CorrelationHeader(correlationHeader);
			ADMap<string, string> allHeaders = parser.getAllHeaders();
			allHeaders.put("tcip", Convert.ToString(addId));
			return generateCorrelationHeaderString(allHeaders);
		}

		/// <summary>
		/// Joins entries as key=value with "*" between them, in the order the map enumerates its
		/// keys; {a=1, b=2} gives "a=1*b=2". A separator is written before every entry after the
		/// first, while an entry with an empty value adds no key=value text.
		/// </summary>
		public static string generateCorrelationHeaderString(ADMap<string, string> headers) {
			StringBuilder correlationHeaders = new StringBuilder();
			foreach (string key in headers.Keys) {
				string val = headers.get(key);
				if (correlationHeaders.Length != 0) {
					correlationHeaders.Append("*");
				}
				if (!StringOperations.isEmpty(val)) {
					correlationHeaders.Append(key).Append("=").Append(val);
				}
			}
			return correlationHeaders.ToString();
		}

		/// <summary>
		/// A null config, or a config with neither condition set, passes. Otherwise every non-null
		/// set must match: class conditions are checked first, and data conditions only after the
		/// class check succeeds.
		/// </summary>
		public static bool isValid(ValidatorConfig validatorConfig, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException = null, object returnValue = null) {
			if (validatorConfig != null) {
				if (validatorConfig.getClassMatchConditions() != null && !InstrumentationPointUtil.matchClass(validatorConfig.getClassMatchConditions(), invokedObject, className, methodName, paramValues, thrownException, returnValue)) {
					return false;
				}
				if (validatorConfig.getDataMatchConditions() != null && !InstrumentationPointUtil.matchMethod(validatorConfig.getDataMatchConditions(), invokedObject, className, methodName, paramValues, thrownException, returnValue)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sending side of in-process correlation: builds a downstream context for the current
		/// transaction and registers it with the monitor under the payload, for
		/// findCorrelationInfoUsingPayload to pick up later. It returns the tracked info, or null
		/// when the payload is null or validation fails.
		/// </summary>
		internal static TransactionIdentificationContext trackInProcessCorrelationInfoUsingPayload(ValidatorConfig validatorConfig, ICurrentTransactionContext context, CustomActivityContext activityContext, object invokedObject, object payload, string className, string methodName, object[] paramValues, int transformationId, Exception thrownException, object returnValue, bool insideTransientBT, TransactionMonitor transactionMonitor, ILogger logger) {
			bool isDebugEnabled = logger.IsDebugEnabled;
			if (isDebugEnabled) {
				logger.Debug($"Payload : {payload}");
			}

			if (payload != null) {
				if (isValid(validatorConfig, invokedObject, className, methodName, paramValues, thrownException, returnValue)) {
					TransactionIdentificationContext info;
					// A missing transaction context is accepted only inside a transient business
					// transaction. Then no downstream context is built, and a wrapper holding null
					// is tracked so the receiver can still recognise the hand-off.
					if (context == null) {
						if (!insideTransientBT) {
							throw new InvalidOperationException("CTC is null when transientBT not present");
						}
						info = null;
					}
					else {
						// The snapshot sequence string read on the next lines is prepared inside
						// createDownstreamContext, so this order must be kept.
						info = createDownstreamContext(context, payload, transformationId);
						info.setDoNotResolve(activityContext.isDoNotResolve());
						addSnapshotExitCallForCustomActivityToCallGraph(activityContext, context, info.getPrimarySnapshotSequenceString(), transactionMonitor, logger);
					}
					if (isDebugEnabled) {
						logger.Debug($"Tracking correlation info : {info}");
					}
					// Inside a transient business transaction the info is wrapped, and
					// unwrapTransactionIdentificationContext removes the wrapper on the receiving
					// side.
					if (insideTransientBT) {
						trackCorrelationInfo(transactionMonitor, payload, new TransientTransactionIdentificationContextWrapper(info), activityContext.getKeyComparisonType());
					}
					else {
						trackCorrelationInfo(transactionMonitor, payload, info, activityContext.getKeyComparisonType());
					}
					return info;
				}

				if (isDebugEnabled) {
					logger.Debug("CorrelationPoint validation failed.");
				}
			}
			return null;
		}

		public static void trackCorrelationInfo(TransactionMonitor txMonitor, object invokedObject, ITransactionContinuationInfo continuationInfo, KeyComparison? comparisonType) {
			if (KeyComparison.BY_VALUE.Equals(comparisonType)) {
				txMonitor.trackCorrelationInfoByValue(invokedObject, continuationInfo);
			}
			else {
				txMonitor.trackCorrelationInfo(invokedObject, continuationInfo);
			}
		}

		/// <summary>
		/// Cross-process sending side: extracts the payload, validates the point, and writes a full
		/// correlation header for the current exit call into it. If the transaction or exit call is
		/// not usable, a detection-disabling header is written instead. Nothing is written for a
		/// null payload or a failed validation.
		/// </summary>
		public static void setUpOutgoingCorrelationInfo(ValidatorConfig validatorConfig, ICurrentTransactionContext context, CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CustomActivityContext activityContext, ILogger logger) {
			bool isDebugEnabled = logger.IsDebugEnabled;
			object objectForMethod = InstrumentationPointUtil.extractObjectForMethod(invokedObject, className, methodName, paramValues, returnValue, activityContext.getPayloadPointerConfig());
			if (isDebugEnabled) {
				logger.Debug($"Payload : {objectForMethod}");
			}

			if (objectForMethod != null) {
				if (isValid(validatorConfig, invokedObject, className, methodName, paramValues, thrownException, returnValue)) {
					string correlationHeader = getCorrelationHeader(context, currentExitCall);
					decoratePayload(objectForMethod, correlationHeader, activityContext, logger);
					return;
				}

				if (isDebugEnabled) {
					logger.Debug("CorrelationPoint validation failed.");
				}
			}
		}

		/// <summary>
		/// In-process sending side that writes the header into the payload instead of tracking it
		/// with the monitor. The snapshot call uses the "exitguid" entry of the header just built,
		/// not the header after decoratePayload's possible donotresolve suffix. A null context or
		/// payload writes nothing.
		/// </summary>
		protected internal static void decoratePayloadWithInProcessCorrelationInfo(ValidatorConfig validatorConfig, ICurrentTransactionContext context, object invokedObject, object payload, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CustomActivityContext activityContext, ILogger logger, TransactionMonitor transactionMonitor) {
			bool isDebugEnabled = logger.IsDebugEnabled;
			if (isDebugEnabled) {
				logger.Debug($"Payload : {payload}");
			}

			if (context != null && payload != null) {
				if (isValid(validatorConfig, invokedObject, className, methodName, paramValues, thrownException, returnValue)) {
					string inProcessCorrelationHeader = getInProcessCorrelationHeader(context);
					decoratePayload(payload, inProcessCorrelationHeader, activityContext, logger);
					addSnapshotExitCallForCustomActivityToCallGraph(activityContext, context, getSnapshotSequenceString(inProcessCorrelationHeader), transactionMonitor, logger);
					return;
				}

				if (isDebugEnabled) {
					logger.Debug("CorrelationPointValidation failed. In-Process CorrelationInfo not added to payload.");
				}
			}
		}

		private static string getSnapshotSequenceString(string correlationHeader) {
			CorrelationHeader header = new CorrelationHeader(correlationHeader);
			return header.getHeader("exitguid");
		}

		public static void addSnapshotExitCallForCustomActivityToCallGraph(CustomActivityContext activityContext, ICurrentTransactionContext context, string snapshotSequenceString, TransactionMonitor transactionMonitor, ILogger logger) {
			// Only when snapshots are enabled, and only while the context's hand-off count is
			// below the snapshot service's configured maximum.
			if (context.isSnapshotEnabled() && context.getNumOfCustomActivityHandOffs() < transactionMonitor.getSnapshotService().getMaxCustomActivityHandOffs()) {
				SnapshotExitCall exitCall = createSnapshotExitCallForActivity(activityContext.getActivityType(), snapshotSequenceString, DEFAULT_DETAIL_STRING);
				processSnapshotExitCall(context, exitCall, logger);
			}
		}

		/// <summary>
		/// Unlike the custom activity variant above, no hand-off cap is checked here; only the
		/// snapshot-enabled flag gates it.
		/// </summary>
		public static void addSnapshotExitCallForAsyncToCallGraph(ICurrentTransactionContext context, string snapshotSequenceString, string detailString, string activityType, ILogger logger) {
			if (context.isSnapshotEnabled()) {
				SnapshotExitCall exitCall = createSnapshotExitCallForActivity(activityType, snapshotSequenceString, detailString);
				if (logger.IsDebugEnabled) {
					logger.Debug($"Created snapshot exit call for context [{context}] snapshot exit call [{exitCall}]");
				}
				processSnapshotExitCall(context, exitCall, logger);
			}
		}

		private static void processSnapshotExitCall(ICurrentTransactionContext context, SnapshotExitCall exitCall, ILogger logger) {
			// With an exit call in progress, the hand-off is nested inside it. Otherwise it is
			// recorded directly in the snapshot, and sampling is paused first.
			CurrentExitCall currentExitCall = context.getCurrentExitCall();
			if (currentExitCall != null) {
				currentExitCall.addNestedAsyncCallWhenSnapshotIsEnabled(exitCall);
			}
			else {
				context.getSnapshot().pauseSamplingForExitCallBegin();
				context.getSnapshot().collectSampleForCustomActivityHandOffEnd(exitCall);
				if (logger.IsDebugEnabled) {
					logger.Debug($"Added custom activity call to call graph for context: {context}");
				}
			}
		}

		/// <summary>
		/// Builds an exit call whose base and "Start Time" property both use the same clock
		/// reading. An empty activity type or detail string falls back to "Async.Activity" or
		/// DEFAULT_DETAIL_STRING. The snapshot sequence string links this call to the downstream
		/// side.
		/// </summary>
		protected internal static SnapshotExitCall createSnapshotExitCallForActivity(string activityType, string snapshotSequenceString, string detailString) {
			SnapshotExitCall exitCall = new SnapshotExitCall();

			long startTime = ClockUtils.getCurrentTime();
			exitCall.setBase(startTime);
			NameValuePair startTimestampProperty = new NameValuePair("Start Time", Convert.ToString(startTime));
			exitCall.addProperties(new NameValuePair[] { startTimestampProperty });

			// Name, detail String and custom activity type
			if (StringOperations.isNotEmpty(activityType)) {
				exitCall.setExitPointName(activityType);
			}
			else {
				exitCall.setExitPointName("Async.Activity");
			}

			if (StringOperations.isNotEmpty(detailString)) {
				exitCall.setDetailString(detailString);
			}
			else {
				exitCall.setDetailString(DEFAULT_DETAIL_STRING);
			}

			//Component IDs
			exitCall.setToComponentId(TransactionMonitoringService.getComponentIDString());

			//Snapshot sequence string
			exitCall.setSnapshotSequenceCounter(snapshotSequenceString);
			exitCall.setCustomActivity(true);
			return exitCall;
		}


		/// <summary>
		/// Writes the header into the payload through the configured access. The donotresolve flag
		/// is appended with the same "*" separator the header entries use. Access type is compared
		/// case-sensitively, so any other spelling writes nothing.
		/// </summary>
		public static void decoratePayload(object payload, string correlationHeader, CustomActivityContext activityContext, ILogger logger) {
			bool isDebugEnabled = logger.IsDebugEnabled;
			if (activityContext.isDoNotResolve()) {
				correlationHeader += "*donotresolve=true";
			}

			if ("field".Equals(activityContext.getAccessType())) {
				ReflectionUtility.setField(payload, activityContext.getFieldName(), correlationHeader, true);
				if (isDebugEnabled) {
					logger.Debug(SUCCESSFUL_CORRELATION_HEADER_WRITE + correlationHeader);
				}
			}
			else if ("method".Equals(activityContext.getAccessType())) {
				Type[] paramClasses = activityContext.getParamClasses();
				// Only one- and two-parameter setters are supported. Null parameter types, or any
				// other count, write nothing and log nothing.
				if (paramClasses != null) {
					if (paramClasses.Length == 1) {
						// With one parameter, the header is the only argument; a string[]
						// parameter gets a one-element array.
						object valueToWrite = wrapIfNecessary(paramClasses[0], correlationHeader);
						ReflectionUtility.invokeMethod(payload, activityContext.getAccessMethod(), paramClasses, new object[] { valueToWrite });
						if (isDebugEnabled) {
							logger.Debug(SUCCESSFUL_CORRELATION_HEADER_WRITE + correlationHeader);
						}
					}
					else if (paramClasses.Length == 2) {
						// With two parameters, the first argument is the header key and the second
						// is the header, so any wrapping follows the second parameter's type.
						object valueToWrite = wrapIfNecessary(paramClasses[1], correlationHeader);
						ReflectionUtility.invokeMethod(payload, activityContext.getAccessMethod(), paramClasses, new object[] { getHeaderKey(activityContext), valueToWrite });
						if (isDebugEnabled) {
							logger.Debug(SUCCESSFUL_CORRELATION_HEADER_WRITE + correlationHeader);
						}
					}
				}
			}
		}

		private static string getCorrelationHeader(ICurrentTransactionContext context, CurrentExitCall currentExitCall) {
			string correlationHeader;
			// A disabling header is produced when there is no context, no transaction, an
			// unregistered transaction, no exit call, or an exit call without a component ID.
			if (context == null || context.getTransaction() == null || !context.getTransaction().isRegistered() || currentExitCall == null || currentExitCall.getComponentID() == null) {
				if (utilLogger.IsDebugEnabled) {
					utilLogger.Debug($"Turning off downstream transaction detection CTC [{context}] CEC [{currentExitCall}], registered={(context == null || context.getTransaction() == null ? "null context or transaction" : Convert.ToString(context.getTransaction().isRegistered()))}");
				}
				correlationHeader = TransactionCorrelator.getDisablingCorrelationHeader();
			}
			else {
				correlationHeader = TransactionCorrelator.getCorrelationHeader(context, currentExitCall);
			}
			return correlationHeader;
		}

		private static string getInProcessCorrelationHeader(ICurrentTransactionContext context) {
			string correlationHeader;
			if (context == null || context.getTransaction() == null || !context.getTransaction().isRegistered()) {
				if (utilLogger.IsDebugEnabled) {
					utilLogger.Debug($"Turning off downstream transaction detection CTC [{context}], registered={(context == null || context.getTransaction() == null ? "null context or transaction" : Convert.ToString(context.getTransaction().isRegistered()))}");
				}
				correlationHeader = TransactionCorrelator.getDisablingCorrelationHeader();
			}
			else {
				// The exit call counter is incremented only on this registered path, so a disabled
				// header does not use up a counter value.
				correlationHeader = TransactionCorrelator.getInProcessCorrelationHeader(context, context.incrementAndGetExitCallCounter(), null);
			}
			return correlationHeader;
		}

		/// <summary>
		/// Segment contexts get a SegmentOriginInfo carrying the transformation id. Any other
		/// context takes the legacy path, which ignores the transformation id.
		/// </summary>
		public static TransactionIdentificationContext createDownstreamContext(ICurrentTransactionContext currentContext, object payload, int transformationId) {
			if (currentContext is LocalSegmentContext) {
				return createDownstreamSegmentContext((LocalSegmentContext)currentContext, payload, transformationId);
			}
			return createLegacyDownstreamContext(currentContext, payload);
		}

		private static TransactionIdentificationContext createLegacyDownstreamContext(ICurrentTransactionContext currentContext, object payload) {
			TransactionIdentificationContext info;
			// An unregistered or missing transaction returns the shared disabling marker.
			// checkAndDisableDownStreamTxDetection compares against it by reference, and no exit
			// call counter is used up.
			if (currentContext == null || currentContext.getTransaction() == null || !currentContext.getTransaction().isRegistered()) {
				if (utilLogger.IsDebugEnabled) {
					utilLogger.Debug($"Turning off downstream transaction detection CTC [{currentContext}], registered={(currentContext == null || currentContext.getTransaction() == null ? "null context or transaction" : Convert.ToString(currentContext.getTransaction().isRegistered()))}");
				}
				info = TransactionIdentificationContext.disableDownStreamTxDetectionMarker;
			}
			else {
				if (utilLogger.IsDebugEnabled) {
					utilLogger.Debug($"Creating a new transaction identification context for payload [{payload}]");
				}
				// The snapshot sequence string is prepared right away from a fresh counter value,
				// because callers read it immediately after creation.
				info = new TransactionIdentificationContext(currentContext, currentContext.isDoNotPropagate(), true, currentContext.getRequestGUIDAndCreateTicIfNotExist());

				//preinitialize the snapshot primary sequence string for downstream context.
				info.prepareSnapshotSequenceStringForDownstream(currentContext.incrementAndGetExitCallCounter());
			}
			return info;
		}

		private static SegmentOriginInfo createDownstreamSegmentContext(LocalSegmentContext currentSegment, object payload, int transformationId) {

			bool doNotPropagateFlag = currentSegment.isDoNotPropagate();

			// Unlike the legacy path, an unregistered transaction still yields a real context; it
			// is only forced to not propagate, and the exit call counter is still incremented.
			if (currentSegment.getTransaction() == null || !currentSegment.getTransaction().isRegistered()) {
				if (utilLogger.IsDebugEnabled) {
					utilLogger.Debug($"Turning off downstream transaction detection LSC [{currentSegment}], registered={(currentSegment.getTransaction() == null ? "null transaction" : Convert.ToString(currentSegment.getTransaction().isRegistered()))}");
				}
				doNotPropagateFlag = true;
			}
			else if (utilLogger.IsDebugEnabled) {
				utilLogger.Debug($"Creating a new segment identification context for payload [{payload}]");
			}

			SegmentOriginInfo info = new SegmentOriginInfo(currentSegment, transformationId, doNotPropagateFlag);

			//preinitialize the segment context for a downstream context.
			info.prepareSnapshotSequenceStringForDownstream(currentSegment.incrementAndGetExitCallCounter());

			return info;
		}

		/// <summary>
		/// Returns the configured header key, or "ralbevelheader" when none is set or it is empty.
		/// Readers and writers both call this, so they agree on the key.
		/// </summary>
		private static object getHeaderKey(CustomActivityContext config) {
			string headerKey = "ralbevelheader";
			if (StringOperations.isNotEmpty(config.getHeaderKey())) {
				headerKey = config.getHeaderKey();
			}
			return headerKey;
		}

		/// <summary>
		/// Same lookup as the overload below, reached through the monitor's BCI engine.
		/// </summary>
		[Obsolete]
		public static T getRuleContext<T>(ITransactionMonitorBase txMonitor, int transformationID, Type ruleContextClazz) where T : ATransformationRuleContext {
			// The first rule context for this transformation that is an instance of the requested
			// type wins. If none matches, the result is the default value of T.
			foreach (TransformationRule rule in txMonitor.getBciEngine().geTransformationRuleEngine().getTransformationInfo(transformationID).getMatchingTransformationRules()) {
				ATransformationRuleContext transformationRuleContext = rule.getTransformationRuleContext();
				if (transformationRuleContext != null && ReflectionUtility.isInstance(ruleContextClazz, transformationRuleContext)) {
					return (T)transformationRuleContext;
				}
			}
			return ReflectionUtility.defaultValue<T>();
		}

		public static T getRuleContext<T>(IBCIEngineService bciEngine, int transformationID, Type ruleContextClazz) where T : ATransformationRuleContext {
			foreach (TransformationRule rule in bciEngine.geTransformationRuleEngine().getTransformationInfo(transformationID).getMatchingTransformationRules()) {
				ATransformationRuleContext transformationRuleContext = rule.getTransformationRuleContext();
				if (transformationRuleContext != null && ReflectionUtility.isInstance(ruleContextClazz, transformationRuleContext)) {
					return (T)transformationRuleContext;
				}
			}
			return ReflectionUtility.defaultValue<T>();
		}

		/// <summary>
		/// Fetches the custom activity settings attached to the rules that matched this
		/// transformation.
		/// </summary>
		public static CustomActivityContext getActivityContext(TransactionMonitor transactionMonitor, int transformationID) {
			return getRuleContext<CustomActivityContext>(transactionMonitor, transformationID, typeof(CustomActivityContext));
		}

		/// <summary>
		/// Tries each naming rule in order and returns the first name that passes. A rule applies
		/// unless the class name matches an exclude entry; an include match then re-admits it. The
		/// name is gathered via the rule's payload pointer, and a null name fails the rule; name
		/// filters work the same way as the package filters. With no usable rule, the name falls
		/// back to the object's class name, or, for a null object, to the simple form of className.
		/// </summary>
		public static string getName(object invokedObject, string className, string methodName, object[] paramValues, CustomActivityNamingRule[] namingRules) {
			if (namingRules != null) {
				foreach (CustomActivityNamingRule rule in namingRules) {
					bool match = true;
					StringMatch[] excludePackages = rule.getExcludePackagesConfig();
					if ((excludePackages != null) && shouldExclude(excludePackages, className)) {
						match = false;
					}
					StringMatch[] includePackages = rule.getIncludePackagesConfig();
					// Example: className "com.foo.Bar" hits exclude "com.foo" but also include
					// "com.foo.Bar", so the rule applies again. An include list alone never
					// rejects a class.
					if (!match && (includePackages != null) && shouldInclude(includePackages, className)) {
						match = true;
					}
					if (match) {
						bool nameMatch = true;
						string name = null;
						MethodInvocationDataGathererConfig nameGathererConfig = rule.getPayloadPointerConfig();
						if (nameGathererConfig != null) {
							name = InstrumentationPointUtil.getDataForMethod(invokedObject, className, methodName, paramValues, (object)null, nameGathererConfig);
						}
						if (name != null) {
							StringMatch[] excludeNames = rule.getExcludeNames();
							if ((excludeNames != null) && shouldExclude(excludeNames, name)) {
								nameMatch = false;
							}
							StringMatch[] includeNames = rule.getIncludeNames();
							if (!nameMatch && (includeNames != null) && shouldInclude(includeNames, name)) {
								nameMatch = true;
							}
						}
						else {
							nameMatch = false;
						}
						if (nameMatch) {
							return name;
						}
					}
				}
			}
			return invokedObject != null ? getDefaultName(invokedObject) : CustomObjectExtractor.fixLambdaClassName(simpleClassName(className));
		}

		/// <summary>
		/// "a.b.C" gives "C". A name with no dot, a leading dot only (index 0) or a trailing dot is
		/// returned unchanged, as is null.
		/// </summary>
		private static string simpleClassName(string fqn) {
			string simpleName = fqn;
			if (fqn != null) {
				int i = fqn.LastIndexOf('.');
				if (i > 0 && i + 1 < fqn.Length) {
					simpleName = fqn.Substring(i + 1);
				}
			}

			return simpleName;
		}

		/// <summary>
		/// Generate a name for an object. The name is this object's class name stripped of package prefix
		/// or lambda name. Suitable for business transactions, diagnostic sessions, activity names, 
		/// custom metrics.
		/// </summary>
		/// <param name="invokedObject">the instance from which a name is derived</param>
		/// <returns>a string containing the object's name.
		/// </returns>
		public static string getDefaultName(object invokedObject) {
			return CustomObjectExtractor.fixLambdaClassName(getDefaultName0(invokedObject));
		}

		/// <summary>
		/// When the reflected simple name is empty, the text after the last dot of the full class
		/// name is used. A full name with no usable dot falls through to the empty result.
		/// </summary>
		private static string getDefaultName0(object invokedObject) {
			StringBuilder retVal = new StringBuilder(ReflectionUtility.getClassSimpleName(invokedObject.GetType()));
			if (retVal.Length == 0) {
				if (invokedObject.GetType().Assembly != null) {
					string fullName = ReflectionUtility.getClassName(invokedObject);
					int lastIndex = fullName.LastIndexOf('.');
					if (lastIndex > 0 && lastIndex + 1 < fullName.Length) {
						return fullName.Substring(lastIndex + 1);
					}
				}
				else {
					return ReflectionUtility.getClassName(invokedObject);
				}
			}
			return retVal.ToString();
		}

		/// <summary>
		/// True if any entry matches; an empty filter array never matches.
		/// </summary>
		private static bool shouldExclude(StringMatch[] excludeFilter, string name) {
			for (int idx = 0; idx < excludeFilter.Length; idx++) {
				if (excludeFilter[idx].matchString(name)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same any-match rule as shouldExclude, kept separate for the include lists.
		/// </summary>
		private static bool shouldInclude(StringMatch[] includeFilter, string name) {
			for (int idx = 0; idx < includeFilter.Length; idx++) {
				if (includeFilter[idx].matchString(name)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The thread name is read only once per thread; later calls use the cached flag until the
		/// thread-local is cleared. Threads whose names start with either prefix below are treated
		/// as excluded.
		/// </summary>
		public static bool isExcludedThread() {
			bool? excluded = excludedThread.get();
			if (!excluded.HasValue) {
				String name = ThreadUtil.getName(Thread.CurrentThread);
				excluded = name.StartsWith("AD Thread-") || name.StartsWith("AD Thread Pool-");
				excludedThread.set(excluded);
			}
			return excluded.Value;
		}

		/// <summary>
		/// Only a string[] target type changes the value, turning it into a one-element array; a
		/// null type or any other type gets the plain string.
		/// </summary>
		public static object wrapIfNecessary(Type valueClass, string origHeaderValue) {
			object valueToWrite = origHeaderValue;
			if (valueClass != null && valueClass.Equals(typeof(string[]))) {
				valueToWrite = new string[] { origHeaderValue };
			}
			return valueToWrite;
		}
	}
}
