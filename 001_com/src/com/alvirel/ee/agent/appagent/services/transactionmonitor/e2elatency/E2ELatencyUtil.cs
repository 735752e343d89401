/*
 * Static helpers that take a current transaction context and a downstream
 * TransactionIdentificationContext, together with a logger, configuration channel, correlation
 * delegator or async metric reporter. As written, no body reads its arguments: the two timestamp
 * helpers return null, endSegment returns false, and the two void helpers change nothing.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Common.Translation;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.e2elatency
{
	public class E2ELatencyUtil
	{
		/// <summary>
		/// Returns null for any input, including null contexts, so a caller must check the
		/// AsyncTimestamp before using it.
		/// </summary>
		[JavaNotImplemented]
		public static AsyncTimestamp updateAsyncTimetamp(ICurrentTransactionContext currentContext, TransactionIdentificationContext downstreamContext, ILogger logger, IConfigurationChannel configurationChannel, bool p)
		{
			return null;
		}

		[JavaNotImplemented]
		public static ETELatencyTimestamp updateETELatencyTimestamp(bool isDefinedAsAsync2Transaction, ICurrentTransactionContext currentContext, TransactionIdentificationContext downstreamContext, ILogger logger, ETELatencyCorrelationDelegator eTELatencyCorrelationDelegator)
		{
			return null;
		}

		[JavaNotImplemented]
		public static void associateAsyncConfigWithDownstreamCall(TransactionIdentificationContext downstreamContext)
		{
		}

		[JavaNotImplemented]
		public static bool endSegment(ILogger logger, TransactionIdentificationContext context, ICurrentTransactionContext ctc, AsyncMetricReporter asyncMetricReporter)
		{
			return false;
		}

		[JavaNotImplemented]
		public static void reportSegmentMetrics(TransactionIdentificationContext context, AsyncMetricReporter asyncMetricReporter, bool segmentEnded)
		{

		}
	}
}
