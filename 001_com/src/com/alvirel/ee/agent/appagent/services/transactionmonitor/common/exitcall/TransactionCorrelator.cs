using System;
using System.Collections.Generic;
using System.Text;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	/// <summary>
	/// Writes the correlation header an exit call carries downstream and reads an incoming one back
	/// into a continuing transaction context. The header is a "*"-separated list of key=value pairs
	/// (keys in <see cref="CorrelationHeader"/>); the caller chain travels as parallel
	/// comma lists cidfrom, cidto, etypeorder and esubtype, with thread add ids in tcop keyed by
	/// the 1-based position of the link they belong to. ATransactionAcceptor reads the same form.
	/// </summary>
	public static class TransactionCorrelator
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.TransactionCorrelator");

		/// <summary>
		/// Header for the current exit call of the context. A context that must not propagate, an
		/// unregistered call without a component id, or a header over the size limit gives the
		/// disabling header instead.
		/// </summary>
		public static string getCorrelationHeader(ICurrentTransactionContext ctc, CurrentExitCall currentExitCall)
		{
			if (ctc == null || currentExitCall == null || ctc.isDoNotPropagate() || currentExitCall.isDisablePropogation())
			{
				return getDisablingCorrelationHeader();
			}
			ITransactionMonitor monitor = TransactionMonitoringService.getTransactionMonitor();
			try
			{
				return getCorrelationHeader(ctc, currentExitCall.getExitType(), currentExitCall.getExitSubtype(), currentExitCall.getComponentID(), ctc.getCorrelatedExitCallCounter(), false, currentExitCall.isDoNotResolve(), currentExitCall.getExitComponent(), ctc.isEteLatencyDefinedTransaction(), monitor, monitor.getConfigChannel());
			}
			catch (CorrelationHeaderOverSizedException e)
			{
				return onOverSizedHeader(monitor, e);
			}
		}

		/// <summary>
		/// Header that identifies a transaction handed to another thread or process without an
		/// exit call: request guid, BT id, the snapshot sequence and the caller chain. Used as the
		/// identifier of a <see cref="TransactionIdentificationContext"/> whose chain is not empty;
		/// <see cref="TransactionIdentifier"/> reads it back.
		/// </summary>
		public static string getCorrelationHeader(TransactionIdentificationContext tic)
		{
			if (tic == null)
			{
				return getDisablingCorrelationHeader();
			}
			ITransactionMonitor monitor = TransactionMonitoringService.getTransactionMonitor();
			IConfigurationChannel configChannel = monitor.getConfigChannel();
			CorrelationHeader header = new CorrelationHeader(monitor);
			try
			{
				addIdentity(header, configChannel);
				header.addHeader(CorrelationHeader.BUSINESS_TRANSACTION_ID_HEADER, Convert.ToString(tic.getBtID()));
				addIfNotEmpty(header, CorrelationHeader.REQUEST_GUID_HEADER, tic.getRequestGuid());
				addIfNotEmpty(header, CorrelationHeader.ORIGIN_TIMESTAMP, tic.getSkewAdjustedOriginTimeStamp());
				addIfNotEmpty(header, CorrelationHeader.EXIT_POINT_GUID_HEADER, tic.getPrimarySnapshotSequenceString());
				if (tic.isSnapshotEnabled())
				{
					header.addHeader(CorrelationHeader.SNAPSHOT_ENABLE_HEADER, "true");
				}
				if (tic.isDevModeEnabled())
				{
					header.addHeader(CorrelationHeader.DEV_MODE_ENABLED, "true");
				}
				addCallerChain(header, tic.getCallerChain(), null);
				if (tic.isDoNotResolve())
				{
					header.addHeader(CorrelationHeader.DONOTRESOLVE, "true");
				}
				return header.getHeaderString();
			}
			catch (CorrelationHeaderOverSizedException e)
			{
				return onOverSizedHeader(monitor, e);
			}
		}

		/// <summary>
		/// The header type comes from the transaction monitor's configuration.
		/// </summary>
		public static string getCorrelationHeader(ICurrentTransactionContext ctc, TransactionExitPointType? exitType, string exitSubtype, string backendComponentID, int exitCallCounter, bool skipDupChains, bool doNotResolveBackend, AExitComponent exitComponent, bool forceAsync, ITransactionMonitor transactionMonitor, IConfigurationChannel configChannel)
		{
			CorrelationEntryHeaderType? headerType = transactionMonitor != null ? transactionMonitor.getCorrelationEntryHeaderType() : null;
			return getCorrelationHeader(ctc, exitType, exitSubtype, backendComponentID, exitCallCounter, skipDupChains, doNotResolveBackend, exitComponent, forceAsync, headerType, configChannel);
		}

		/// <summary>
		/// An oversized header is not handled here: the exception reaches the caller.
		/// </summary>
		public static string getCorrelationHeader(ICurrentTransactionContext ctc, TransactionExitPointType? exitType, string exitSubtype, string backendComponentID, int exitCallCounter, bool skipDupChains, bool doNotResolveBackend, AExitComponent exitComponent, bool forceAsync, CorrelationEntryHeaderType? headerType, IConfigurationChannel configChannel)
		{
			if (ctc == null || configChannel == null)
			{
				return getDisablingCorrelationHeader();
			}
			return _getCorrelationHeader(ctc, exitType, exitSubtype, backendComponentID, exitCallCounter, skipDupChains, doNotResolveBackend, exitComponent, configChannel, configChannel.getComponentIDString(), headerType, forceAsync, null);
		}

		/// <summary>
		/// Builds the header. The caller chain is the given one, or the context's when null; the
		/// hop of this exit call (componentIDString to backendComponentID) is appended to it. With
		/// skipDupChains that hop is left out when the chain already ends with the same hop. Throws
		/// CorrelationHeaderOverSizedException when the header passes the configured size.
		/// </summary>
		public static string _getCorrelationHeader(ICurrentTransactionContext context, TransactionExitPointType? exitType, string exitSubtype, string backendComponentID, int exitCallCounter, bool skipDupChains, bool doNotResolveBackend, AExitComponent exitComponent, IConfigurationChannel configChannel, string componentIDString, CorrelationEntryHeaderType? headerType, bool forceAsync, IList<ComponentLink> callerChain)
		{
			if (context == null || context.getTransaction() == null)
			{
				return getDisablingCorrelationHeader();
			}
			ITransactionMonitor monitor = TransactionMonitoringService.getTransactionMonitor();
			CorrelationHeader header = new CorrelationHeader(monitor);
			addIdentity(header, configChannel);
			addIfNotEmpty(header, CorrelationHeader.ORIGIN_TIMESTAMP, context.getSkewAdjustedBeginTimestamp());
			addTransaction(header, context.getTransaction(), headerType ?? CorrelationEntryHeaderType.BOTH);
			addIfNotEmpty(header, CorrelationHeader.NODE_ID, configChannel.getNodeIDString());
			if (context.isSnapshotEnabled())
			{
				header.addHeader(CorrelationHeader.SNAPSHOT_ENABLE_HEADER, "true");
			}
			if (context.isDevModeEnabled())
			{
				header.addHeader(CorrelationHeader.DEV_MODE_ENABLED, "true");
			}
			addIfNotEmpty(header, CorrelationHeader.REQUEST_GUID_HEADER, context.getRequestGUIDAndCreateTicIfNotExist());
			header.addHeader(CorrelationHeader.EXIT_POINT_GUID_HEADER, sequenceString(context.getCorrelatedSequenceString(), exitCallCounter));

			// The backend id travels alongside a resolved component id, so the receiving tier can
			// tell when the exit was resolved to the wrong component.
			if (exitComponent != null && exitComponent.getBackendId() != null && backendComponentID != null && !backendComponentID.Contains("{[UNRESOLVED]["))
			{
				header.addHeader(CorrelationHeader.UNRESOLVED_EXIT_ID_HEADER, exitComponent.getBackendIdString());
			}

			IList<ComponentLink> chain = callerChain ?? context.getCallerComponentList();
			ComponentLink hop = null;
			if (backendComponentID != null && exitType.HasValue)
			{
				hop = new ComponentLink(componentIDString, backendComponentID, exitType, exitSubtype ?? EnumHelper.getName<TransactionExitPointType>((int)exitType.Value, exitType));
				if (skipDupChains && chain != null && chain.Count > 0 && hop.Equals(chain[chain.Count - 1]))
				{
					hop = null;
				}
			}
			addCallerChain(header, chain, hop);

			if (forceAsync)
			{
				header.addHeader(CorrelationHeader.ASYNC_CALL, "true");
			}
			if (doNotResolveBackend)
			{
				header.addHeader(CorrelationHeader.DONOTRESOLVE, "true");
			}
			string result = header.getHeaderString();
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Correlation header generated [{result}]");
			}
			return result;
		}

		/// <summary>
		/// Header for work handed to another thread of this process. It carries no new hop: the
		/// receiving thread appends its own thread link from the tcip value, which is the given
		/// thread add id or, when none is given, the exit-call counter of the hand-off.
		/// </summary>
		public static string getInProcessCorrelationHeader(ICurrentTransactionContext context, int exitCallCounter, string threadAddId)
		{
			if (context == null || context.getTransaction() == null || !context.getTransaction().isRegistered())
			{
				return getDisablingCorrelationHeader();
			}
			ITransactionMonitor monitor = TransactionMonitoringService.getTransactionMonitor();
			IConfigurationChannel configChannel = monitor.getConfigChannel();
			CorrelationHeader header = new CorrelationHeader(monitor);
			try
			{
				addIdentity(header, configChannel);
				addIfNotEmpty(header, CorrelationHeader.ORIGIN_TIMESTAMP, context.getSkewAdjustedBeginTimestamp());
				header.addHeader(CorrelationHeader.BUSINESS_TRANSACTION_ID_HEADER, Convert.ToString(context.getTransaction().getId()));
				addIfNotEmpty(header, CorrelationHeader.NODE_ID, configChannel.getNodeIDString());
				if (context.isSnapshotEnabled())
				{
					header.addHeader(CorrelationHeader.SNAPSHOT_ENABLE_HEADER, "true");
				}
				if (context.isDevModeEnabled())
				{
					header.addHeader(CorrelationHeader.DEV_MODE_ENABLED, "true");
				}
				addIfNotEmpty(header, CorrelationHeader.REQUEST_GUID_HEADER, context.getRequestGUIDAndCreateTicIfNotExist());
				header.addHeader(CorrelationHeader.EXIT_POINT_GUID_HEADER, sequenceString(context.getCorrelatedSequenceString(), exitCallCounter));
				addCallerChain(header, context.getCallerComponentList(), null);
				header.addHeader(CorrelationHeader.THREAD_CALL_CHAIN_FOR_IN_PROCESS, threadAddId ?? Convert.ToString(exitCallCounter));
				if (context.isDoNotResolve())
				{
					header.addHeader(CorrelationHeader.DONOTRESOLVE, "true");
				}
				return header.getHeaderString();
			}
			catch (CorrelationHeaderOverSizedException e)
			{
				return onOverSizedHeader(monitor, e);
			}
		}

		/// <summary>
		/// The kernel's generator adds controller, app, node and component ids once the agent is
		/// registered; before the kernel exists the plain "notxdetect=true" is returned.
		/// </summary>
		public static string getDisablingCorrelationHeader()
		{
			ServiceComponent injector = LifeCycleManager.getInjector();
			DisablingHeaderGenerator generator = injector != null ? injector.getDisablingHeaderGenerator() : null;
			string header = generator != null ? generator.getDisablingHeader() : CorrelationHeader.DISABLING_HEADER;
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"disabling Correlation Header generated {header}");
			}
			return header;
		}

		/// <summary>
		/// The chain is too long when the metric path it would produce passes the monitor's
		/// maximum metric name length. A null or empty chain never is.
		/// </summary>
		public static bool isCallerChainTooLong(IList<ComponentLink> componentLinks)
		{
			if (componentLinks == null || componentLinks.Count == 0)
			{
				return false;
			}
			int length = 0;
			foreach (ComponentLink link in componentLinks)
			{
				length += link.getMetricSegmentLength();
			}
			return length > TransactionMonitoringService.getTransactionMonitor().getMaxMetricNameLength();
		}

		/// <summary>
		/// Checks whether the header can start a continuing transaction on this tier: it is not a
		/// disabling header, it comes from this account and application, names a BT and carries a
		/// caller chain of allowed length. A malformed header disables detection for the current
		/// request when disableMalformedHeader is set.
		/// </summary>
		public static bool processContinuingTransaction(string correlationHeader, ITransactionMonitor transactionMonitor, bool disableMalformedHeader)
		{
			return readContinuation(correlationHeader, transactionMonitor, disableMalformedHeader) != null;
		}

		/// <summary>
		/// Creates the continuing transaction context a header describes, or returns null when
		/// <see cref="processContinuingTransaction"/> would refuse the header.
		/// </summary>
		public static ICurrentTransactionContext generateContinuingTransactionContext(string correlationHeader, bool disableMalformedHeader)
		{
			ITransactionMonitor monitor = TransactionMonitoringService.getTransactionMonitor();
			Continuation continuation = readContinuation(correlationHeader, monitor, disableMalformedHeader);
			if (continuation == null)
			{
				return null;
			}
			CorrelationHeader corHeader = continuation.header;
			ICurrentTransactionContext ctxt = monitor.addContinuingTransactionToMonitor(continuation.btNames, continuation.btTypes, continuation.btComponents, continuation.matchTypes, continuation.matchValues, continuation.btIds, BusinessTransactionType.POJO, continuation.callerChain);
			if (ctxt == null)
			{
				return null;
			}
			ctxt.setDoNotResolve(StringOperations.safeParseBoolean(corHeader.getHeader(CorrelationHeader.DONOTRESOLVE), false));
			string async = corHeader.getHeader(CorrelationHeader.ASYNC_CALL);
			if (async != null)
			{
				ctxt.setIsAsync2ContinuingTransaction(StringOperations.safeParseBoolean(async, false));
			}
			string timestamp = corHeader.getHeader(CorrelationHeader.ORIGIN_TIMESTAMP);
			if (timestamp != null)
			{
				ctxt.setSkewAdjustedBeginTimestamp(timestamp);
			}
			ctxt.setRequestGUID(corHeader.getHeader(CorrelationHeader.REQUEST_GUID_HEADER));
			ctxt.setCorrelatedSequenceString(corHeader.getHeader(CorrelationHeader.EXIT_POINT_GUID_HEADER));
			ctxt.setCorrelationHeader(correlationHeader);
			if (StringOperations.safeParseBoolean(corHeader.getHeader(CorrelationHeader.SNAPSHOT_ENABLE_HEADER), false))
			{
				ctxt.setSnapshotEnabled(true);
			}
			if (StringOperations.safeParseBoolean(corHeader.getHeader(CorrelationHeader.DEV_MODE_ENABLED), false))
			{
				ctxt.setDevModeEnabled(true);
			}
			return ctxt;
		}

		private sealed class Continuation
		{
			internal CorrelationHeader header;
			internal IList<string> btIds;
			internal IList<string> btNames;
			internal IList<string> btTypes;
			internal IList<string> btComponents;
			internal IList<string> matchTypes;
			internal IList<string> matchValues;
			internal IList<ComponentLink> callerChain;
		}

		private static Continuation readContinuation(string correlationHeader, ITransactionMonitor monitor, bool disableMalformedHeader)
		{
			if (StringOperations.isEmpty(correlationHeader) || monitor == null)
			{
				return null;
			}
			CorrelationHeader corHeader = new CorrelationHeader(correlationHeader, monitor);
			if (StringOperations.safeParseBoolean(corHeader.getHeader(CorrelationHeader.DISABLE_TRANSACTION_DETECTION_HEADER), false))
			{
				logger.Debug("Not correlating transaction, disabled from the originating tier");
				return null;
			}
			IConfigurationChannel configChannel = monitor.getConfigChannel();
			string upstreamAccount = corHeader.getHeader(CorrelationHeader.ACCOUNT_GUID);
			if (StringOperations.isNotEmpty(upstreamAccount) && !StringOperations.eqOrNull(upstreamAccount, configChannel.getAccountGUID()))
			{
				logger.Debug($"Not correlating transaction from account {upstreamAccount}");
				return null;
			}
			string upstreamApp = corHeader.getHeader(CorrelationHeader.APPLICATION_ID);
			string localApp = configChannel.getApplicationID();
			if (localApp != null && StringOperations.isNotEmpty(upstreamApp) && !StringOperations.eqOrNull(upstreamApp, localApp))
			{
				logger.Debug($"Not correlating transaction from application {upstreamApp}, local application {localApp}");
				return null;
			}

			Continuation continuation = new Continuation();
			continuation.header = corHeader;
			continuation.btIds = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.BUSINESS_TRANSACTION_ID_HEADER));
			continuation.btNames = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.BUSINESS_TRANSACTION_NAME_HEADER));
			string types = corHeader.getHeader(CorrelationHeader.ENTRY_POINT_TYPE_HEADER_STRING);
			if (StringOperations.isEmpty(types))
			{
				types = corHeader.getHeader(CorrelationHeader.ENTRY_POINT_TYPE_HEADER);
			}
			continuation.btTypes = StringOperations.parseCommaSeparatedString(types);
			continuation.btComponents = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.BT_COMPONENT_MAPPING_HEADER));
			continuation.matchTypes = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.MATCH_CRITERIA_TYPE_HEADER));
			continuation.matchValues = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.MATCH_CRITERIA_VALUE_HEADER));
			continuation.callerChain = readCallerChain(corHeader);

			bool namesBT = continuation.btIds.Count != 0 || (continuation.btNames.Count != 0 && continuation.btNames.Count <= continuation.btTypes.Count && continuation.btNames.Count <= continuation.btComponents.Count && continuation.btNames.Count <= continuation.matchTypes.Count);
			bool inProcess = StringOperations.isNotEmpty(corHeader.getHeader(CorrelationHeader.THREAD_CALL_CHAIN_FOR_IN_PROCESS));
			if (!namesBT || (continuation.callerChain.Count == 0 && !inProcess))
			{
				logger.Info($"Correlation header not well formed [{correlationHeader}]");
				if (disableMalformedHeader)
				{
					monitor.disableDownstreamTransactionDetection();
				}
				return null;
			}
			if (isCallerChainTooLong(continuation.callerChain))
			{
				logger.Debug($"Stopping correlation here. Component chaining exceeds metric length limit {ComponentLinkHelper.convertToString(continuation.callerChain)}");
				return null;
			}
			if (inProcess)
			{
				string threadAddId = corHeader.getHeader(CorrelationHeader.THREAD_CALL_CHAIN_FOR_IN_PROCESS);
				IList<ComponentLink> chain = continuation.callerChain;
				if (chain.Count > 0 && chain[chain.Count - 1].isCapturingThreadFork())
				{
					chain[chain.Count - 1].setLatestThreadAddId(threadAddId);
				}
				else
				{
					chain.Add(new ComponentLink(configChannel.getComponentIDString(), threadAddId));
				}
			}
			return continuation;
		}

		/// <summary>
		/// Reads the chain the way <see cref="_getCorrelationHeader"/> writes it. Lists of unequal
		/// length give an empty chain.
		/// </summary>
		private static IList<ComponentLink> readCallerChain(CorrelationHeader corHeader)
		{
			List<ComponentLink> result = new List<ComponentLink>();
			IList<string> from = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.COMPONENT_ID_FROM_HEADER));
			IList<string> to = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.COMPONENT_ID_TO_HEADER));
			IList<string> types = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.EXIT_CALL_TYPE_ORDER));
			IList<string> subTypes = StringOperations.parseCommaSeparatedString(corHeader.getHeader(CorrelationHeader.EXIT_CALL_SUBTYPE));
			if (from.Count != to.Count || types.Count != from.Count || (subTypes.Count != 0 && subTypes.Count != from.Count))
			{
				return result;
			}
			ADMap<int?, string> threadIds = ThreadChainParserUtil.parseThreadChain(corHeader.getHeader(CorrelationHeader.THREAD_CALL_CHAIN_FOR_OUT_OF_PROCESS));
			for (int i = 0; i < from.Count; i++)
			{
				TransactionExitPointType? type = EnumHelper.getEnum<TransactionExitPointType>(typeof(TransactionExitPointType), types[i]);
				ComponentLink link = new ComponentLink(from[i], to[i], type, subTypes.Count == 0 ? types[i] : subTypes[i]);
				if (threadIds != null)
				{
					link.setLatestThreadAddId(threadIds.get(i + 1));
				}
				result.Add(link);
			}
			return result;
		}

		private static void addIdentity(CorrelationHeader header, IConfigurationChannel configChannel)
		{
			addIfNotEmpty(header, CorrelationHeader.APPLICATION_ID, configChannel.getApplicationID());
			addIfNotEmpty(header, CorrelationHeader.CONTROLLER_GUID, configChannel.getControllerGUID());
			addIfNotEmpty(header, CorrelationHeader.ACCOUNT_GUID, configChannel.getAccountGUID());
		}

		/// <summary>
		/// A registered BT travels by id. An unregistered one travels by name, entry type (as enum
		/// name for ENUM, as string for STRING, both for BOTH), component and match criteria, so
		/// the receiving tier can register it.
		/// </summary>
		private static void addTransaction(CorrelationHeader header, AgentBusinessTransaction transaction, CorrelationEntryHeaderType headerType)
		{
			if (transaction.isRegistered())
			{
				header.addHeader(CorrelationHeader.BUSINESS_TRANSACTION_ID_HEADER, Convert.ToString(transaction.getId()));
				return;
			}
			header.addHeader(CorrelationHeader.BUSINESS_TRANSACTION_NAME_HEADER, transaction.getInternalName());
			string entryPointType = transaction.getEntryPointType();
			if (headerType != CorrelationEntryHeaderType.STRING && isEnumEntryPointType(entryPointType))
			{
				header.addHeader(CorrelationHeader.ENTRY_POINT_TYPE_HEADER, entryPointType);
			}
			if (headerType != CorrelationEntryHeaderType.ENUM || !isEnumEntryPointType(entryPointType))
			{
				header.addHeader(CorrelationHeader.ENTRY_POINT_TYPE_HEADER_STRING, entryPointType);
			}
			header.addHeader(CorrelationHeader.BT_COMPONENT_MAPPING_HEADER, Convert.ToString(transaction.getComponentId()));
			MatchCriteria matchCriteria = transaction.getMatchCriteria();
			DiscoveryNamingConfig namingConfig = matchCriteria != null ? matchCriteria.getNamingConfig() : null;
			if (namingConfig != null)
			{
				header.addHeader(CorrelationHeader.MATCH_CRITERIA_TYPE_HEADER, CorrelationHeader.MATCH_CRITERIA_TYPE_DISCOVERED);
				addIfNotEmpty(header, CorrelationHeader.MATCH_CRITERIA_VALUE_HEADER, Convert.ToString(namingConfig.getNamingSchemeType()));
			}
			else
			{
				header.addHeader(CorrelationHeader.MATCH_CRITERIA_TYPE_HEADER, CorrelationHeader.MATCH_CRITERIA_TYPE_CUSTOM);
			}
		}

		private static bool isEnumEntryPointType(string entryPointType)
		{
			return entryPointType != null && Enum.IsDefined(typeof(TransactionEntryPointType), entryPointType);
		}

		/// <summary>
		/// Thread-fork links carry no hop of their own: their thread add id moves to the next hop,
		/// and a fork at the end of the chain goes to the appended hop.
		/// </summary>
		private static void addCallerChain(CorrelationHeader header, IList<ComponentLink> chain, ComponentLink newHop)
		{
			StringBuilder from = new StringBuilder();
			StringBuilder to = new StringBuilder();
			StringBuilder types = new StringBuilder();
			StringBuilder subTypes = new StringBuilder();
			ADMap<int?, string> threadIds = new ADHashMap<int?, string>();
			string pendingThreadId = null;
			int position = 0;
			if (chain != null)
			{
				foreach (ComponentLink link in chain)
				{
					if (link.getToComponentID() == null || !link.getExitPointType().HasValue)
					{
						pendingThreadId = link.getLatestThreadAddId() ?? pendingThreadId;
						continue;
					}
					position++;
					appendLink(from, to, types, subTypes, link);
					string threadId = link.getLatestThreadAddId() ?? pendingThreadId;
					if (threadId != null)
					{
						threadIds.put(position, threadId);
					}
					pendingThreadId = null;
				}
			}
			if (newHop != null)
			{
				position++;
				appendLink(from, to, types, subTypes, newHop);
			}
			else if (pendingThreadId != null)
			{
				threadIds.put(position + 1, pendingThreadId);
				pendingThreadId = null;
			}
			if (position == 0)
			{
				return;
			}
			header.addHeader(CorrelationHeader.COMPONENT_ID_FROM_HEADER, from);
			header.addHeader(CorrelationHeader.EXIT_CALL_TYPE_ORDER, types);
			header.addHeader(CorrelationHeader.EXIT_CALL_SUBTYPE, subTypes);
			header.addHeader(CorrelationHeader.COMPONENT_ID_TO_HEADER, to);
			string threadChain = ThreadChainParserUtil.encodeThreadChain(threadIds, position, newHop != null ? pendingThreadId : null);
			if (threadChain.Length > 0)
			{
				header.addHeader(CorrelationHeader.THREAD_CALL_CHAIN_FOR_OUT_OF_PROCESS, threadChain);
			}
		}

		private static void appendLink(StringBuilder from, StringBuilder to, StringBuilder types, StringBuilder subTypes, ComponentLink link)
		{
			if (from.Length > 0)
			{
				from.Append(CorrelationHeader.VALUE_DELIMITER);
				to.Append(CorrelationHeader.VALUE_DELIMITER);
				types.Append(CorrelationHeader.VALUE_DELIMITER);
				subTypes.Append(CorrelationHeader.VALUE_DELIMITER);
			}
			TransactionExitPointType? type = link.getExitPointType();
			string typeName = EnumHelper.getName<TransactionExitPointType>((int)type.Value, type);
			from.Append(link.getFromComponentID());
			to.Append(link.getToComponentID());
			types.Append(typeName);
			subTypes.Append(link.getExitPointSubType() ?? typeName);
		}

		/// <summary>
		/// "1|2" with counter 3 gives "1|2|3"; no prefix gives "3".
		/// </summary>
		internal static string sequenceString(string correlatedSequenceString, int exitCallCounter)
		{
			return StringOperations.isEmpty(correlatedSequenceString) ? Convert.ToString(exitCallCounter) : correlatedSequenceString + "|" + exitCallCounter;
		}

		private static void addIfNotEmpty(CorrelationHeader header, string key, string value)
		{
			if (StringOperations.isNotEmpty(value))
			{
				header.addHeader(key, value);
			}
		}

		private static string onOverSizedHeader(ITransactionMonitor monitor, CorrelationHeaderOverSizedException e)
		{
			monitor.incrementNumCorrelationHeaderSizeWarnings();
			if (!monitor.isNumMaxCorrelationHeaderSizeWarningsHit())
			{
				logger.Warn(e, $"Correlation header size exceeded the limit of {monitor.getMaxCorrelationHeaderSize()}. Setting disabling header.");
			}
			return getDisablingCorrelationHeader();
		}
	}
}
