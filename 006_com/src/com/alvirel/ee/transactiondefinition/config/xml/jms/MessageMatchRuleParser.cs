/*
 * Builds a MessageMatchRule for incoming messages from an incoming-message-rule XML element.
 * parseMatchRule replaces the rule field with a new rule, and parse then fills it. It first
 * applies the common fields through AMatchRuleParser.parseCommon, then the correlation ID, message
 * properties, destination and content, each read from an optional direct child. Both the
 * message-properties list and map-message content go through getMapMessageMatchData. Missing or
 * invalid property attributes throw ArgumentException out of parse instead of being skipped.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.jms;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.transactiondefinition.config.xml.jms
{
    internal class MessageMatchRuleParser : AMatchRuleParser, IMatchPointRuleParser
    {
        /// <summary>
        /// This is the rule being filled, and all the private setters share it. Calling parse
        /// directly, without parseMatchRule, writes into the previously returned rule.
        /// </summary>
        private MessageMatchRule messageMatchRule;
        public MessageMatchRuleParser()
        {
            messageMatchRule = getMatchRule();
        }
        public virtual string getMatchRuleTagName()
        {
            return "incoming-message-rule";
        }
        protected internal virtual MessageMatchRule getMatchRule()
        {
            return new MessageMatchRule();
        }
        public virtual IMatchPointRule parseMatchRule(Element matchRuleElement)
        {
            messageMatchRule = getMatchRule();
            return parse(matchRuleElement);
        }
        public virtual MessageMatchRule parse(Element messageMatchRuleElement)
        {
            // parseCommon runs inside parse here, so a direct parse call also gets the common
            // fields. In the servlet parser, by contrast, parseMatchRule applies them.
            AMatchRuleParser.parseCommon(messageMatchRuleElement, messageMatchRule);
            setJMSCorrelationID(messageMatchRuleElement);
            setMessagePropertyMatchData(messageMatchRuleElement);
            setMessageDestinationData(messageMatchRuleElement);
            setMessageContentData(messageMatchRuleElement);
            return messageMatchRule;
        }
        private void setJMSCorrelationID(Element messageMatchRuleElement)
        {
            Element jmsCorrelationIDElement = XMLParseUtility.getFirstDirectChildUnderWithName(messageMatchRuleElement, "jms-correlation-id");
            if (jmsCorrelationIDElement != null)
            {
                StringMatch jmsCorrelationID = ParserUtil.convertNode(jmsCorrelationIDElement);
                messageMatchRule.setJmsCorrelationID(jmsCorrelationID);
            }
        }
        private void setMessagePropertyMatchData(Element messageMatchRuleElement)
        {
            Element messagePropertiesCollection = XMLParseUtility.getFirstDirectChildUnderWithName(messageMatchRuleElement, "message-properties");
            if (messagePropertiesCollection != null)
            {
                messageMatchRule.setMessageProperties(getMapMessageMatchData(messagePropertiesCollection));
            }
        }

        private void setMessageDestinationData(Element messageMatchRuleElement)
        {
            Element messageDestinationColl = XMLParseUtility.getFirstDirectChildUnderWithName(messageMatchRuleElement, "message-destination");
            if (messageDestinationColl != null)
            {
                // The type attribute goes to EnumHelper without any case change, unlike the
                // message-type and property type lookups, which upper-case first. No exception is
                // caught here.
                MessageDestinationType? destType = EnumHelper.getEnum<MessageDestinationType>(typeof(MessageDestinationType), XMLParseUtility.getAttributeMapForElement(messageDestinationColl).get(AMatchRuleParser.TYPE));
                Element destinationNameColl = XMLParseUtility.getFirstDirectChildUnderWithName(messageDestinationColl, "destination-name");
                // The destination name is optional. When it is absent, the destination holds only
                // the type, with a null name match.
                StringMatch destinationMatchData = null;
                if (destinationNameColl != null)
                {
                    destinationMatchData = ParserUtil.convertNode(destinationNameColl);
                }
                DestinationMatchData destMatchData = new DestinationMatchData(destType, destinationMatchData);
                messageMatchRule.setDestination(destMatchData);
            }
        }

        private void setMessageContentData(Element messageMatchRuleElement)
        {
            Element messageContentColl = XMLParseUtility.getFirstDirectChildUnderWithName(messageMatchRuleElement, "message-content");
            if (messageContentColl != null)
            {
                // message-type is upper-cased before lookup, so text, Text and TEXT all resolve to
                // the same member.
                MessageType? messageMatchType = EnumHelper.getEnum<MessageType>(typeof(MessageType), XMLParseUtility.getAttributeMapForElement(messageContentColl).get("message-type").ToUpper());
                MessageContentMatchData contentMatchData = new MessageContentMatchData();
                contentMatchData.setMessageMatchType(messageMatchType);

                // Only TEXT and MAP read more content; for any other type the stored data holds
                // just the type. A TEXT match reads the text element inside the text-message
                // child.
                if (messageMatchType == MessageType.TEXT)
                {
                    StringMatch message = ParserUtil.convertNode(XMLParseUtility.getFirstDirectChildUnderWithName(XMLParseUtility.getFirstDirectChildUnderWithName(messageContentColl, "text-message"), "text"));
                    contentMatchData.setTextMessageMatchData(message);
                }
                if (messageMatchType == MessageType.MAP)
                {
                    contentMatchData.setMapMessageMatchData(getMapMessageMatchData(XMLParseUtility.getFirstDirectChildUnderWithName(messageContentColl, "map-message")));
                }
                messageMatchRule.setMessageContent(contentMatchData);
            }
        }

        private MessagePropertyMatchData[] getMapMessageMatchData(Element mapMessageElement)
        {
            IList<Element> messageProperties = XMLParseUtility.getListOfDirectSiblingsUnderWithName(mapMessageElement, AMatchRuleParser.PROPERTY);
            // The array is sized to the number of property elements and filled in document order.
            // Each element either produces an entry or makes the method throw, so no slot is left
            // null.
            MessagePropertyMatchData[] messageMatchDataList = new MessagePropertyMatchData[messageProperties.Count];
            int index = 0;
            foreach (Element curMessageElem in messageProperties)
            {
                MessagePropertyMatchData messageMatchData = new MessagePropertyMatchData();
                string name = XMLParseUtility.getAttributeMapForElement(curMessageElem).get(AMatchRuleParser.NAME);
                messageMatchData.setName(name);
                string propertyType = XMLParseUtility.getAttributeMapForElement(curMessageElem).get(AMatchRuleParser.MATCH_TYPE);
                // A missing or blank match-type attribute is an error here, and the message names
                // the property.
                if (propertyType == null || propertyType.Trim().Length == 0)
                {
                    throw new System.ArgumentException("Message property type is not specified for " + name);
                }
                // The match type is lower-cased before lookup, the opposite of the upper-casing
                // applied to the type below.
                messageMatchData.setMatchType(PropertyMatchTypeHelper.getEnumValue(propertyType.ToLower()));
                string type = XMLParseUtility.getAttributeMapForElement(curMessageElem).get(AMatchRuleParser.TYPE);
                if (type == null || type.Trim().Length == 0)
                {
                    throw new System.ArgumentException("Property type is not specified for " + name);
                }
                try
                {
                    // Example: type="string" is looked up as STRING. If the lookup fails, the
                    // method throws a new ArgumentException naming both the type and the property,
                    // and the original exception is dropped.
                    messageMatchData.setType(EnumHelper.getEnum<JMSPropertyType>(typeof(JMSPropertyType), type.ToUpper()));
                }
                catch (System.ArgumentException)
                {
                    throw new System.ArgumentException("Invalid property type " + type + " specified for " + name);
                }
                Element valueElement = XMLParseUtility.getFirstDirectChildUnderWithName(curMessageElem, AMatchRuleParser.VALUE);
                // A property without a value element keeps only its name, match type and type.
                if (valueElement != null)
                {
                    StringMatch valueData = ParserUtil.convertNode(valueElement);
                    messageMatchData.setValue(valueData);
                }
                messageMatchDataList[index++] = messageMatchData;
            }
            return messageMatchDataList;
        }
    }
}
