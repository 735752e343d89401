using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.util.xml;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.nullable;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using System.Collections.Generic;

using AlviRel.Log;


namespace com.alvirel.ee.agent.util.scrub
{
	/// <summary>
	/// Parser for &lt;sensitive-message-filter&gt; coming from the
	/// appagent.xml:
	/// 
	/// <!ELEMENT sensitive-message-filter (include*) >
	/// <!ATTLIST sensitive-message-filter
	/// 	message-type CDATA #REQUIRED
	/// >
	/// 
	/// <!ELEMENT include EMPTY >
	/// <!ATTLIST include
	/// 	exact CDATA #IMPLIED
	/// 	contains CDATA #IMPLIED
	/// 	begins CDATA #IMPLIED
	/// 	ends CDATA #IMPLIED
	/// 	regex CDATA #IMPLIED
	/// 	case_sensitive (true|false) #IMPLIED
	/// 	negate (true|false) #IMPLIED
	/// >
	/// </summary>
	public class SensitiveMessageConfigParser
	{
		private const string SENSITIVE_MESSAGE_FILTERS = "sensitive-message-filters";
		private const string SENSITIVE_MESSAGE_FILTER = "sensitive-message-filter";
		private const string MESSAGE_TYPE = "message-type";
		private const string THROWABLE = "throwable";
		private const string LOGGERMSG = "logger-message";
		private const string LOGRECORD = "log-record";
		private const string ALL = "all";

		private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.SensitiveMessageConfigParser");

		/// <summary>
		/// Parses the list of sensitivemessagefilter and create reuse list of
		/// SensitiveMessageConfig
		/// </summary>
		/// <param name="topElement"> List of sensitivemessagefilter </param>
		/// <returns> List of SensitiveMessageConfig </returns>
		public static IList<SensitiveMessageConfig> parse(Element topElement)
		{
			List<SensitiveMessageConfig> scrubbingConfigurationList = new List<SensitiveMessageConfig>();

			if (topElement == null)
			{
				return scrubbingConfigurationList;
			}

			// Only a direct child named sensitive-message-filters is read; deeper or repeated
			// occurrences are ignored.
			Element sensitiveMessageFiltersElement = XMLParseUtility.getFirstDirectChildUnderWithName(topElement, SENSITIVE_MESSAGE_FILTERS);
			if (sensitiveMessageFiltersElement == null)
			{
				logger.Info("No <sensitive-message-filters> element present, error scrubbing disabled.");
				return scrubbingConfigurationList;
			}

			foreach (Element eachSensitiveMessageFilterElement in XMLParseUtility.getListOfDirectSiblingsUnderWithName(sensitiveMessageFiltersElement, SENSITIVE_MESSAGE_FILTER))
			{
				// Each filter element may yield several configs, one per message type, so results
				// are appended in element order.
				scrubbingConfigurationList.AddRange(parseFilter(eachSensitiveMessageFilterElement));
			}

			return scrubbingConfigurationList;
		}

		/// <summary>
		/// Parse sensitivemessagefilter element
		/// </summary>
		/// <param name="filterElement"> for <sensitive-message-filters> </sensitive-message-filters> </param>
		/// <returns> List of SensitiveMessageConfig </returns>
		protected internal static IList<SensitiveMessageConfig> parseFilter(Element filterElement)
		{
			string msgTypesStr = filterElement.getAttribute(MESSAGE_TYPE);

			// An absent or empty message-type is a configuration error and aborts the whole parse
			// instead of skipping the element.
			if (StringOperations.isEmpty(msgTypesStr))
			{
				throw new System.ArgumentException("<sensitive-message-filter> tag must have \"message-type\" attribute");
			}

			ADHashSet<ErrorType> messageTypes = parseMessageTypes(msgTypesStr);

			// Every config built from this element shares this one StringMatch instance and
			// redaction string.
			StringMatch msgFilter = AgentXMLParseUtility.parseStringMatch(filterElement);

			string redactionRegex = AgentXMLParseUtility.parseRedactionRegex(filterElement);

			List<SensitiveMessageConfig> sensitiveMessageConfigs = new List<SensitiveMessageConfig>();
			foreach (ErrorType eachMessageType in messageTypes)
			{
				sensitiveMessageConfigs.Add(new SensitiveMessageConfig(eachMessageType, msgFilter, redactionRegex));
			}

			return sensitiveMessageConfigs;
		}

		private static ADHashSet<ErrorType> parseMessageTypes(string msgTypes)
		{
			ADHashSet<ErrorType> messageTypes = new ADHashSet<ErrorType>();
			// Types are comma separated and matched case-insensitively after trimming, so "
			// Throwable , LOG-RECORD" yields two types.
			foreach (string eachMessageType in StringRegexOperations.Split(msgTypes, ","))
			{
				string messageType = eachMessageType.ToLower().Trim();
				//adding all known valid types to run through the iterator
				if (messageType.Equals(ALL))
				{
					messageTypes.add(ErrorType.THROWABLE);
					messageTypes.add(ErrorType.LOGGER_MESSAGE);
					messageTypes.add(ErrorType.LOG_RECORD);
					break;
				}

				// getErrorType never returns null here, falling back to UNKNOWN for unrecognised
				// names.
				ErrorType errorType = NullableTypeUtil.getNonNullableValue(getErrorType(messageType));
				// Unknown names are logged and skipped, so a filter whose types are all unknown
				// yields no configs without failing.
				if (errorType == ErrorType.UNKNOWN)
				{
					logger.Warn($"Unrecognized type SensitiveMessage type received: {messageType}");
					continue;
				}
				// The set drops duplicates, so listing a type twice still produces one config for
				// it.
				messageTypes.add(errorType);
			}
			return messageTypes;
		}

		private static ErrorType? getErrorType(string type)
		{
			if (THROWABLE.Equals(type))
			{
				return ErrorType.THROWABLE;
			}
			if (LOGGERMSG.Equals(type))
			{
				return ErrorType.LOGGER_MESSAGE;
			}
			if (LOGRECORD.Equals(type))
			{
				return ErrorType.LOG_RECORD;
			}
			return ErrorType.UNKNOWN;
		}
	}
}
