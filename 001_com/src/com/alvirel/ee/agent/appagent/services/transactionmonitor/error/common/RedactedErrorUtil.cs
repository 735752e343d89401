/*
 * Masks sensitive text in error messages by applying each sensitive-message config in turn,
 * feeding each result into the next.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class RedactedErrorUtil
	{
		private static ILogger logger = new LazyLogger("com.alvirel.tm.error.logger.RedactedErrorUtil");
		private const string SENSITIVE_MESSAGE_MASK = "*****";

		private static string redactMessage(string message, string defaultMessage, SensitiveMessageConfig sensitiveConfig)
		{
			if (sensitiveConfig == null)
			{
				return message;
			}

			string patterString = sensitiveConfig.getRedactionRegex().ToString();
			// A config without a pattern replaces the whole message with defaultMessage, and later
			// configs then work on that default text.
			if (StringOperations.isEmpty(patterString))
			{
				logger.Trace("Redacting to default message as no redaction pattern provided.");
				return defaultMessage;
			}

			// Each match of the pattern becomes "*****"; with a digits pattern, "card 1234" turns
			// into "card *****".
			return StringRegexOperations.replaceAll(message, patterString, SENSITIVE_MESSAGE_MASK);
		}

		public static string redactMessage(string message, string defaultMessage, ADHashSet<SensitiveMessageConfig> sensitiveConfigs)
		{
			// A null set returns the message unchanged; an empty set does too, since the loop
			// never runs.
			if (sensitiveConfigs == null)
			{
				return message;
			}

			logger.Trace($"Applying redactions to message of length {message?.Length}");
			foreach (SensitiveMessageConfig sensitiveConfig in sensitiveConfigs)
			{
				logger.Trace($"Applying redaction using sensitive-message-filter with match-pattern - {sensitiveConfig.getStringMatchForMessageFilter()}");
				message = redactMessage(message, defaultMessage, sensitiveConfig);
			}

			return message;
		}
	}
}
