/*
 * Helpers for asynchronous HTTP exit calls that tie an exit call's snapshot data to a correlation
 * record held by the transaction monitor. The current transaction context's request data store
 * holds an ASYNCEXIT metadata entry whose payload is the key into the monitor's store of
 * AsyncExitCorrelationInfo records. addAsyncExitPropertyToSnapshot removes that entry and fills
 * the matching record with the snapshot and its sequence counter. removeAsyncExitInfoIfNullAddId
 * removes the entry and drops the record when a context exists but no add id is given. Both take
 * the entry out, so a later call on the same context finds none; the remaining helpers build
 * caller chains, correlation headers and exit calls from stored start times.
 */
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation.async
{

	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using AFastTransactionExitPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AFastTransactionExitPointInterceptor;
	using CorrelationHeaderOverSizedException = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.CorrelationHeaderOverSizedException;
	using CustomActivityUtil = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityUtil;
	using RequestDataStoreMetadataType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RequestDataStoreMetadataType;
	using TransactionCorrelatorInstance = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelatorInstance;
	using TransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor;
	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	public class AsyncExitPointUtil
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ws.http.AsyncExitPointUtil");
		public const int ASYNC_START_EXIT_TIME_TAKEN_PLACEHOLDER = -1;

		private AsyncExitPointUtil()
		{
		}

		/// <summary>
		/// Marks a snapshot exit call as the start of an asynchronous exit; added whenever both
		/// snapshot and context are non-null.
		/// </summary>
		private static readonly NameValuePair[] ASYNC_EXIT_START_PROPERTY = new NameValuePair[] {new NameValuePair("ExitName", "AsyncStart"), new NameValuePair("Asynchronous", "Yes")};
		private static readonly NameValuePair[] ASYNC_EXIT_END_PROPERTY_ARRAY = new NameValuePair[] {new NameValuePair("ExitName", "AsyncEnd")};

		/// <summary>
		/// Read-only list over the end-marker array, so code outside this class gets the shared
		/// entries without the array itself.
		/// </summary>
		public static readonly System.Collections.Generic.IList<NameValuePair> ASYNC_EXIT_END_PROPERTY = CollectionHelper.unmodifiableList(ASYNC_EXIT_END_PROPERTY_ARRAY);

		public static void removeAsyncExitInfoIfNullAddId(long? addId, TransactionMonitor txMonitor)
		{
			ICurrentTransactionContext originCTC = txMonitor.getCurrentTransaction();
			// Cleanup happens only when addId is null; with an add id present, both the metadata
			// entry and the stored record are left as they are.
			if (!addId.HasValue && originCTC != null)
			{
				// The entry is removed here, not just read, so the record's key is gone from the
				// context even if the payload turns out to be null.
				AsyncExitRequestMetadata asyncRqMetadata = (AsyncExitRequestMetadata)(object) originCTC.getRequestDataStore().removeRequestDataStoreMetadataKey(RequestDataStoreMetadataType.ASYNCEXIT);
				if (asyncRqMetadata == null)
				{
					logger.Debug("Request meta data is null");
					return;
				}
				object asyncKey = asyncRqMetadata.getPayLoad();
				if (asyncKey != null)
				{
					txMonitor.removeAsyncExitCorrelationInfo(asyncKey);
				}
			}
		}

		/// <summary>
		/// A null context yields an empty list and a null addId yields the context's chain
		/// unchanged; otherwise the chain is rebuilt with the add id, using the component ID string
		/// as prefix.
		/// </summary>
		public static System.Collections.Generic.IList<ComponentLink> getCallerChainWithAddId(TransactionMonitor txMonitor, long? addId, ICurrentTransactionContext ctc)
		{
			if (ctc == null)
			{
				return CollectionHelper.emptySerializableList<ComponentLink>();
			}
			else if (!addId.HasValue)
			{
				return ctc.getCallerComponentList();
			}

			string prefix = txMonitor.getConfigChannel().getComponentIDString();
			return CustomActivityUtil.getCallerChainWithAddId(ctc.getCallerComponentList(), addId, prefix);
		}

		public static SnapshotExitCall addAsyncExitPropertyToSnapshot(SnapshotExitCall snapshotExitCall, TransactionMonitor txMonitor, ICurrentTransactionContext ctc)
		{

			if (snapshotExitCall != null && ctc != null)
			{
				snapshotExitCall.addProperties(ASYNC_EXIT_START_PROPERTY);

				// Removing the entry ties the snapshot to the record at most once for each
				// ASYNCEXIT entry stored on this context.
				AsyncExitRequestMetadata asyncRqMetadata = (AsyncExitRequestMetadata)(object) ctc.getRequestDataStore().removeRequestDataStoreMetadataKey(RequestDataStoreMetadataType.ASYNCEXIT);
				if (asyncRqMetadata != null)
				{
					object asyncKey = asyncRqMetadata.getPayLoad();
					if (asyncKey != null)
					{
						AsyncExitCorrelationInfo exitCorrelationInfo = txMonitor.lookupAsyncExitCorrelationInfo(asyncKey);
						if (exitCorrelationInfo != null)
						{
							// Storing the origin snapshot's sequence counter lets the callback
							// thread, whose own exit counter is 0, correlate against the origin
							// exit call.
							exitCorrelationInfo.setSequenceCounter(snapshotExitCall.getSnapshotSequenceCounter());
							exitCorrelationInfo.setSnapshotExitCall(snapshotExitCall);
						}
					}
				}
			}

			// The same instance is returned, with the start properties added only when a context
			// was present.
			return snapshotExitCall;
		}

		[Obsolete]
		public static string getAsyncCorrelationHeader(ILogger logger, TransactionMonitor txMonitor, ICurrentTransactionContext ctc, TransactionCorrelatorInstance txCorrelator, System.Collections.Generic.IList<ComponentLink> chain, TransactionExitPointType? exitPointType, string exitPointTypeString, bool doNotResolveBackend)
		{

			string correlationHeader;
			try
			{

				if (ctc != null)
				{
					// This path never asks for a disabling header itself; one is used only for a
					// null context or an oversized header.
					bool isExitCallExpectsDisablingCorrelation = false;
					correlationHeader = txCorrelator.getCorrelationHeader(ctc, exitPointType, exitPointTypeString, ctc.getCurrentExitCall().getComponentID(), ctc.getCorrelatedExitCallCounter(), isExitCallExpectsDisablingCorrelation, doNotResolveBackend, ctc.getCurrentExitCall().getExitComponent(), txMonitor.getConfigChannel(), txMonitor.getConfigChannel().getComponentIDString(), txMonitor.getCorrelationEntryHeaderType(), false, chain);
				}
				else
				{
					correlationHeader = txCorrelator.getDisablingCorrelationHeader();
				}
			}
			catch (CorrelationHeaderOverSizedException e)
			{
				logger.Error(e, "Correlation header size exceeded than the limit. Setting disabling header.");
				// An oversized header is logged and replaced by the disabling header instead of
				// propagating the exception to the caller.
				correlationHeader = txCorrelator.getDisablingCorrelationHeader();
			}
			return correlationHeader;
		}


		/// <summary>
		/// Generates current exit call for HTTP instrumented libraries </summary>
		/// <param name="exitInterceptor"> or AFastTransactionExitPointInterceptor for which <seealso cref="HTTPCurrentExitCall"/> needs to be created </param>
		/// <param name="httpHost"> or HTTPHost where the async exit call is going to transfer control into </param>
		/// <param name="correlationInfo"> or AsyncExitObject that contains the start time stamp of exit call for Origin TCV </param>
		/// <returns> or HTTPCurrentExitCall generated for HTTP instrumented Exit call </returns>
		public static HTTPCurrentExitCall generateHttpCurrentExitCall( AFastTransactionExitPointInterceptor exitInterceptor, HTTPHost httpHost, AsyncExitCorrelationInfo correlationInfo)
		{
			// Start times come from the correlation record, so the exit call is timed from when it
			// began on the origin thread.
			return new HTTPCurrentExitCall(exitInterceptor, httpHost, correlationInfo.getStartTimeInMS(), correlationInfo.getStartTimeInNS(), correlationInfo.getSnapshotExitCall());
		}
	}

}
