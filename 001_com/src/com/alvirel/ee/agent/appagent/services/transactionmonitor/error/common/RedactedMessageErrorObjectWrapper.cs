/*
 * Presents an error object whose summary, event summary and event detail pass through
 * RedactedErrorUtil using the given sensitive-message configs. When a config has no pattern, a
 * fixed masked text is returned instead. The summary used for the diagnostic name passes through
 * unredacted.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class RedactedMessageErrorObjectWrapper : StringErrorWrapper
	{
		public const string MASKED_ERROR_SUMMARY_MESSAGE = "Summary hidden due to sensitive information";
		public const string MASKED_ERROR_EVENT_DETAIL_MESSAGE = "Details hidden due to sensitive information";
		private readonly ADHashSet<SensitiveMessageConfig> sensitiveMessageConfigs;

		/// <summary>
		/// The wrapped object is handed to StringErrorWrapper with an empty string; every override
		/// here reads from getErrorObj instead.
		/// </summary>
		public RedactedMessageErrorObjectWrapper(IErrorObject errorObject, ADHashSet<SensitiveMessageConfig> configs) : base(errorObject, "")
		{
			sensitiveMessageConfigs = configs;
		}

		public override string getSummary()
		{
			// A config without a pattern yields MASKED_ERROR_SUMMARY_MESSAGE in place of the whole
			// summary.
			return RedactedErrorUtil.redactMessage(getErrorObj().getSummary(), MASKED_ERROR_SUMMARY_MESSAGE, sensitiveMessageConfigs);
		}

		public override string getSummaryForADD()
		{
			return getErrorObj().getSummaryForADD();
		}

		public override string getEventSummary()
		{
			return RedactedErrorUtil.redactMessage(getErrorObj().getEventSummary(), MASKED_ERROR_SUMMARY_MESSAGE, sensitiveMessageConfigs);
		}

		public override string getEventDetail()
		{
			return RedactedErrorUtil.redactMessage(getErrorObj().getEventDetail(), MASKED_ERROR_EVENT_DETAIL_MESSAGE, sensitiveMessageConfigs);
		}

		public virtual string getContextForErrorCode()
		{
			// Logger messages and error pages return their own context unredacted; any other error
			// falls back to the redacted summary.
			if (getErrorObj() is LoggerMessageErrorObject)
			{
				return ((LoggerMessageErrorObject) getErrorObj()).getLogContext();
			}
			else if (getErrorObj() is ErrorPageObject)
			{
				return ((ErrorPageObject) getErrorObj()).getContext();
			}
			return getSummary();
		}
	}
}
