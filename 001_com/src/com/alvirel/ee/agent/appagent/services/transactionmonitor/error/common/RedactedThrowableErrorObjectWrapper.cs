/*
 * Wraps an error object so that the texts reported for it pass through
 * RedactedErrorUtil.redactMessage with the configured sensitive-message rules. The summary and
 * event summary use the summary mask, while the event detail and stack trace messages use the
 * detail mask. Everything else is inherited from ThrowableErrorObjectWrapper, which forwards to
 * the wrapped object.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.util.scrub;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class RedactedThrowableErrorObjectWrapper : ThrowableErrorObjectWrapper
	{

		public const string MASKED_ERROR_SUMMARY_MESSAGE = "Summary hidden due to sensitive information";

		public const string MASKED_ERROR_EVENT_DETAIL_MESSAGE = "Details hidden due to sensitive information";
		/// <summary>
		/// Rules handed to every redactMessage call; the set is stored as given and is never
		/// copied.
		/// </summary>
		private readonly ADHashSet<SensitiveMessageConfig> sensitiveMessageConfigs;

		public RedactedThrowableErrorObjectWrapper(IErrorObject errorObject, ADHashSet<SensitiveMessageConfig> configs) : base(errorObject)
		{
			this.sensitiveMessageConfigs = configs;
		}

		public override string getSummary()
		{
			return RedactedErrorUtil.redactMessage(base.errorObject.getSummary(), RedactedThrowableErrorObjectWrapper.MASKED_ERROR_SUMMARY_MESSAGE, sensitiveMessageConfigs);
		}

		public override string getSummaryForADD()
		{
			// Passed through unchanged, with no redaction step, unlike the other summary getters.
			return errorObject.getSummaryForADD();
		}

		public override string getEventSummary()
		{
			return RedactedErrorUtil.redactMessage(base.errorObject.getEventSummary(), RedactedThrowableErrorObjectWrapper.MASKED_ERROR_SUMMARY_MESSAGE, sensitiveMessageConfigs);
		}

		public override string getEventDetail()
		{
			return RedactedErrorUtil.redactMessage(base.errorObject.getEventDetail(), RedactedThrowableErrorObjectWrapper.MASKED_ERROR_EVENT_DETAIL_MESSAGE, sensitiveMessageConfigs);
		}

		public override string getMessagesForStackTrace()
		{
			// Narrower than the base class check: only a concrete ThrowableErrorObject has its
			// stack trace messages redacted, and any other wrapped type yields null.
			if (errorObject is ThrowableErrorObject)
			{
				return RedactedErrorUtil.redactMessage(((ThrowableErrorObject)base.errorObject).getMessagesForStackTrace(), RedactedThrowableErrorObjectWrapper.MASKED_ERROR_EVENT_DETAIL_MESSAGE, sensitiveMessageConfigs);
			}
			return null;
		}
	}
}
