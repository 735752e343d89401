/*
 * Holds the XML tag names for JMS incoming-message match rules. It extends the shared TagNames, so
 * one type reaches both the general names and these JMS-specific ones.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.jms
{


	/// <summary>
	/// Contains all the tags for JMS entry/exit points.
	/// </summary>
	internal class JMSEntryPointTagNames : com.alvirel.ee.transactiondefinition.config.xml.boot.TagNames
	{
		public const string JMS_ENTRY_POINTS = "jms-entry-points";

		public const string INCOMING_MESSAGE_RULE = "incoming-message-rule";
		public const string JMS_CORRELATION_ID = "jms-correlation-id";
		public const string MESSAGE_PROPERTIES = "message-properties";
		public const string PROPERTY = "property";
		public const string MESSAGE_DESTINATION = "message-destination";
		public const string DESTINATION_NAME = "destination-name";
		public const string MESSAGE_CONTENT = "message-content";

		/// <summary>
		/// The message-content tags: message-type names an attribute, while text-message and
		/// map-message name child elements that carry the match data.
		/// </summary>
		public const string MESSAGE_TYPE = "message-type";
		public const string TEXT_MESSAGE = "text-message";
		public const string TEXT = "text";
		public const string MAP_MESSAGE = "map-message";
	}
}
