/*
 * Writes a MessageMatchRule into XML as children of an incoming-message-rule element.
 * addMatchRuleDetail receives the rule element and appends four optional parts in a fixed order:
 * correlation ID, message properties, destination and content. It skips any part that is null.
 * Message properties and map-message content go through the same appendMessageProperties loop, so
 * both use the same property element shape and the same checks. When a required field is missing,
 * the code throws ArgumentException partway through, and the elements already appended stay on the
 * parent.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.jms
{

	using static com.alvirel.ee.transactiondefinition.config.xml.boot.TagNames;

	using JMSPropertyType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.JMSPropertyType;
	using MessageContentMatchData = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageContentMatchData;
	using MessageDestinationType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageDestinationType;
	using DestinationMatchData = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.DestinationMatchData;
	using MessagePropertyMatchData = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessagePropertyMatchData;
	using MessageMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageMatchRule;
	using MessageType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageType;
	using PropertyMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.PropertyMatchType;
	using PropertyMatchTypeHelper = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.PropertyMatchTypeHelper;
	using IMatchPointRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using Element = com.alvirel.org.w3c.dom.Element;
	using XMLWriter = com.alvirel.ee.util.xml.XMLWriter;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;

	internal class MessageMatchRuleGenerator : AMatchRuleGenerator
	{

		/// <summary>
		/// Returns the same text as JMSEntryPointTagNames.INCOMING_MESSAGE_RULE.
		/// </summary>
		public override string getMatchRuleTagName()
		{
			return "incoming-message-rule";
		}

		/// <summary>
		/// Adds the match rule detail which is specific to the MessageMatchRule
		/// </summary>
		/// <param name="writer">
		///            is the XMLWriter object for adding a new element in the parent
		///            element and then adding additional nodes recirsively </param>
		/// <param name="messageRuleElement">
		///            is element under which an additional element or a new parent
		///            element is added based on the match rule </param>
		/// <param name="rule">
		///            is the MessageMatchRule POJO </param>
		public override Element addMatchRuleDetail(XMLWriter writer, Element messageRuleElement, IMatchPointRule rule)
		{
			// The cast throws InvalidCastException if a rule of another type is passed in.
			MessageMatchRule messageMatchRule = (MessageMatchRule) rule;
			// The order of these checks sets the order of the child elements in the output.
			if (messageMatchRule.getJmsCorrelationID() != null)
			{
				writer.addTextNode(messageRuleElement, JMSEntryPointTagNames.JMS_CORRELATION_ID, ParserUtil.getAttributesFor(messageMatchRule.getJmsCorrelationID()));
			}
			if (messageMatchRule.getMessageProperties() != null)
			{
				// Only null is skipped, so an empty array still produces an empty
				// message-properties element.
				messageRuleElement.appendChild(getMessagePropertiesElement(writer, messageMatchRule.getMessageProperties()));
			}
			if (messageMatchRule.getDestination() != null)
			{
				messageRuleElement.appendChild(getMessageDestinationElement(writer, messageMatchRule.getDestination()));
			}
			if (messageMatchRule.getMessageContent() != null)
			{
				messageRuleElement.appendChild(getMessageContentElement(writer, messageMatchRule.getMessageContent()));
			}
			// Returns the element that was passed in, now filled, rather than a new one.
			return messageRuleElement;
		}

		private Element getMessagePropertiesElement(XMLWriter writer, MessagePropertyMatchData[] messagePropertyData)
		{

			Element messagePropertyRootElement = writer.createElement(JMSEntryPointTagNames.MESSAGE_PROPERTIES);
			appendMessageProperties(writer, messagePropertyData, messagePropertyRootElement);
			return messagePropertyRootElement;
		}

		private void appendMessageProperties(XMLWriter writer, MessagePropertyMatchData[] properties, Element parentEle)
		{
			// Each array entry becomes one property element, and the checks below run for each
			// entry in turn.
			foreach (MessagePropertyMatchData messagePropertyData in properties)
			{
				Element propertyElement = writer.createElement(JMSEntryPointTagNames.PROPERTY);
				string name = messagePropertyData.getName();
				// A name that is null, empty or only whitespace is rejected. For example, "  "
				// trims to length 0 and throws.
				if (name == null || name.Trim().Length == 0)
				{
					// Property elements built earlier in this loop have already been appended to
					// the parent before the throw.
					throw new System.ArgumentException("One of the property name is not specified");
				}

				propertyElement.setAttribute(NAME, name);

				PropertyMatchType? matchType = messagePropertyData.getMatchType();
				if (!matchType.HasValue)
				{
					throw new System.ArgumentException("Message property type is not specified for " + name);
				}
				// The match type is written as a name attribute's sibling attribute, in the string
				// form that PropertyMatchTypeHelper gives.
				propertyElement.setAttribute(MATCH_TYPE, PropertyMatchTypeHelper.getStringValue(matchType));

				JMSPropertyType? type = messagePropertyData.getType();

				if (!type.HasValue)
				{
					throw new System.ArgumentException("Property type is not specified for " + name);
				}

				// The type attribute holds the enum member's name in lower case.
				propertyElement.setAttribute(TYPE, EnumHelper.getName<JMSPropertyType>((int) type.Value, type).ToLower());

				// The value is optional; without it the property element carries only its
				// attributes.
				if (messagePropertyData.getValue() != null)
				{
					writer.addTextNode(propertyElement, VALUE, ParserUtil.getAttributesFor(messagePropertyData.getValue()));
				}
				// A property element is appended only after its name, match type and type checks
				// have all passed.
				parentEle.appendChild(propertyElement);
			}
		}

		public virtual Element getMessageDestinationElement(XMLWriter writer, DestinationMatchData destinationData)
		{
			// The destination type and a non-empty name match are both required; either one
			// missing throws.
			Element messageDestinationElement = writer.createElement(JMSEntryPointTagNames.MESSAGE_DESTINATION);

			MessageDestinationType? destinationType = destinationData.getDestinationType();
			if (!destinationType.HasValue)
			{
				throw new System.ArgumentException("Destination type is not specified");
			}
			// Unlike the property type, the destination type name is written without lower-casing.
			messageDestinationElement.setAttribute(TYPE, EnumHelper.getName<MessageDestinationType>((int) destinationType.Value, destinationType));

			StringMatch destinationNameData = destinationData.getDestinationNameData();

			// StringMatch.isEmpty decides emptiness here, so a present but empty name match is
			// rejected as well as a null one.
			if (StringMatch.isEmpty(destinationNameData))
			{
				throw new System.ArgumentException("Destination name match is not specified");
			}
			writer.addTextNode(messageDestinationElement, JMSEntryPointTagNames.DESTINATION_NAME, ParserUtil.getAttributesFor(destinationNameData));

			return messageDestinationElement;
		}

		public virtual Element getMessageContentElement(XMLWriter writer, MessageContentMatchData contentData)
		{
			// Every part of the content is optional, so the result can be an empty message-content
			// element.
			Element messageContentElement = writer.createElement(JMSEntryPointTagNames.MESSAGE_CONTENT);

			if (contentData.getMessageMatchType() != null)
			{
				// When set, the message type goes in as an attribute rather than as a child
				// element.
				messageContentElement.setAttribute(JMSEntryPointTagNames.MESSAGE_TYPE, EnumHelper.getName<MessageType>((int) contentData.getMessageMatchType().Value, contentData.getMessageMatchType()));
			}

			// The text and map checks are independent, so both child elements can appear under one
			// message-content.
			if (contentData.getTextMessageMatchData() != null)
			{
				Element textMessageElement = writer.createElement(JMSEntryPointTagNames.TEXT_MESSAGE);
				writer.addTextNode(textMessageElement, JMSEntryPointTagNames.TEXT, ParserUtil.getAttributesFor(contentData.getTextMessageMatchData()));
				messageContentElement.appendChild(textMessageElement);
			}

			if (contentData.getMapMessageMatchData() != null)
			{
				Element mapMessageElement = writer.createElement(JMSEntryPointTagNames.MAP_MESSAGE);
				// Map entries reuse the property loop, so each map entry needs a name, match type
				// and type, just as message properties do.
				appendMessageProperties(writer, contentData.getMapMessageMatchData(), mapMessageElement);
				messageContentElement.appendChild(mapMessageElement);
			}

			return messageContentElement;
		}
	}

}
