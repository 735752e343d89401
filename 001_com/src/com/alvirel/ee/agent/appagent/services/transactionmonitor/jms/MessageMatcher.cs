/*
 * Decides whether a JMS message satisfies a transaction-definition match rule. matchPayLoad casts
 * the payload and rule and passes them to matchMessage, which runs five checks in a fixed order:
 * correlation ID, destination type, destination name, message properties, then body content. Each
 * check returns false to reject and may set a shared ADBoolean flag when a criterion it tested
 * passes. The first rejection ends the run, and any exception thrown along the way becomes a
 * rejection. Rule parts left null are not tested, and typed values are parsed from the rule's
 * pattern text and compared by equality.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using com.alvirel.ee.util.csspecific.mutable;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms
{
    /// <summary>
    /// Keeps no per-call state in fields besides the static logger; everything a single match needs
    /// lives in the ADBoolean argument threaded through the checks.
    /// </summary>
    public class MessageMatcher : IMatchPointRuleMatcher {
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.MessageMatcher");

        public MessageMatcher()
        {
        }

        /// <summary>
        /// Both casts throw InvalidCastException unless the payload is a JMSMessage and the rule a
        /// MessageMatchRule. The result is always MATCH or NO_MATCH, never null.
        /// </summary>
        public virtual TransactionMatchType? matchPayLoad(IMatchPointPayload payLoad, IMatchPointRule matchRule, string definitionName, bool isExcludeRule)
        {
            // The flag starts false and is passed to matchMessage as its match argument; checks
            // set it to true as criteria pass, and its final value is what matchMessage returns
            // when no check rejects.
            ADBoolean failureType = new ADBoolean(false);
            return (matchMessage((JMSMessage) payLoad, (MessageMatchRule) matchRule, failureType)) ? TransactionMatchType.MATCH : TransactionMatchType.NO_MATCH;
        }

        /// <summary>
        /// Returns false as soon as one check rejects, otherwise the flag. matchMessageProperties
        /// sets the flag before it returns true, so any run that reaches the final return has set
        /// it, whatever the other checks did. Since every check either rejects or passes and any
        /// exception also rejects, reordering the checks would change which debug lines appear but
        /// not the result.
        /// </summary>
        public virtual bool matchMessage(JMSMessage jmsMessage, MessageMatchRule messageMatchRule, ADBoolean match)
        {
            try
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("matching jms message");
                }
                if(!matchCorrelationID(jmsMessage, messageMatchRule, match))
                    return false;
                if(!matchDestinationType(jmsMessage, messageMatchRule, match))
                    return false;
                if(!matchDestinationName(jmsMessage, messageMatchRule, match))
                    return false;
                if(!matchMessageProperties(jmsMessage, messageMatchRule, match))
                    return false;
                if(!matchMessageContents(jmsMessage, messageMatchRule, match))
                    return false;
            }
            catch (Exception)
            {
                // Reached for a failed cast to TextMessage or MapMessage, a null destination on
                // the message when the rule names one, or a rule value that cannot be parsed to
                // its declared type; all are reported as no match instead of being thrown.
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("match failed for message");
                }
                return false;
            }

            if (logger.IsDebugEnabled)
            {
                logger.Debug($"matched for message , returning {match.get()}");
            }

            return match.get();
        }

        /// <summary>
        /// Passes without touching the flag when the rule has no correlation-ID criterion;
        /// otherwise the message's ID must satisfy the rule's StringMatch.
        /// </summary>
        private bool matchCorrelationID(JMSMessage jmsMessage, MessageMatchRule messageMatchRule, ADBoolean match)
        {
            if (messageMatchRule.getJmsCorrelationID() != null)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"matching correlation ID [{messageMatchRule.getJmsCorrelationID().getMatchPattern()} with -{jmsMessage.getJmsCorrelationID()}");
                }
                if (!messageMatchRule.getJmsCorrelationID().matchString(jmsMessage.getJmsCorrelationID()))
                {
                    return false;
                }
                match.set(true);
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"matches jms correlation id {jmsMessage.getJmsCorrelationID()}");
                }
            }
            return true;
        }

        private bool matchDestinationType(JMSMessage jmsMessage, MessageMatchRule messageMatchRule, ADBoolean match)
        {
            if (messageMatchRule.getDestination() != null)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"matching destination type[{messageMatchRule.getDestination().getDestinationType()} with -{jmsMessage.getDestination().getType()}");
                }
                // If the message's getDestination() returns null, this throws
                // NullReferenceException, which matchMessage reports as no match.
                if (messageMatchRule.getDestination().getDestinationType() != jmsMessage.getDestination().getType())
                {
                    return false;
                }
                match.set(true);
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"matches jms destination {jmsMessage.getDestination().getType()}");
                }
            }
            return true;
        }

        private bool matchDestinationName(JMSMessage jmsMessage, MessageMatchRule messageMatchRule, ADBoolean match)
        {
            // Shares the destination null check with matchDestinationType, so a rule destination
            // without name data constrains only the type.
            if (messageMatchRule.getDestination() != null && messageMatchRule.getDestination().getDestinationNameData() != null)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"matching destination name[{messageMatchRule.getDestination().getDestinationNameData()} with -{jmsMessage.getDestination().getDestinationName()}");
                }
                if (!messageMatchRule.getDestination().getDestinationNameData().matchString(jmsMessage.getDestination().getDestinationName()))
                {
                    return false;
                }
                match.set(true);
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"matches destination name {jmsMessage.getDestination().getDestinationName()}");
                }
            }
            return true;
        }

        private bool matchMessageProperties(JMSMessage jmsMessage, MessageMatchRule messageMatchRule, ADBoolean match)
        {
            if (messageMatchRule.getMessageProperties() != null)
            {
                // Every entry must pass; the first failing entry rejects the whole message.
                foreach (MessagePropertyMatchData messageMatchData in messageMatchRule.getMessageProperties())
                {
                    bool paramMatch = false;
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"matching message properties [{messageMatchData.getMatchType()}] - name -{messageMatchData.getName()}");
                    }
                    
                    if (messageMatchData.getMatchType() != null)
                    {
                        switch (messageMatchData.getMatchType().Value)
                        {
                            case PropertyMatchType.CHECK_FOR_EXISTENCE:
                                if (jmsMessage.propertyExists(messageMatchData.getName()))
                                {
                                    if (logger.IsDebugEnabled)
                                    {
                                        logger.Debug("property exists for message property");
                                    }
                                    paramMatch = true;
                                }
                                break;
                            // Sets paramMatch when the property is present; the check after the
                            // switch inverts this, so a present property rejects the message.
                            case PropertyMatchType.CHECK_FOR_NON_EXISTENCE:
                                if (jmsMessage.propertyExists(messageMatchData.getName()))
                                {
                                    paramMatch = true;
                                }
                                break;
                            case PropertyMatchType.COMPARE_VALUE:
                                if (matchProperty(messageMatchData, jmsMessage))
                                {
                                    if (logger.IsDebugEnabled)
                                    {
                                        logger.Debug("matchCondition property succeeded");
                                    }
                                    paramMatch = true;
                                }
                                break;
                        }
                    }

                    // An entry with a null match type skips the switch and satisfies none of these
                    // tests, so it passes without checking anything.
                    if (((messageMatchData.getMatchType() == PropertyMatchType.CHECK_FOR_EXISTENCE) || 
                         (messageMatchData.getMatchType() == PropertyMatchType.COMPARE_VALUE)) && 
                        (!paramMatch))
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.Debug("matchCondition failed for message property");
                        }
                        return false;
                    }

                    // For entries a (existence) and b (non-existence) against a message carrying
                    // both, a passes and b has paramMatch set, so the method returns false here.
                    if (messageMatchData.getMatchType() == PropertyMatchType.CHECK_FOR_NON_EXISTENCE)
                    {
                        if(paramMatch)
                        {
                            logger.Debug("no Param Non Match - > non existence...");
                            return false;
                        }
                    }
                }
            }
            // Set even when the rule lists no properties or its list is empty, so a true return
            // from this method always comes with the flag set.
            match.set(true);
            return true;
        }

        private bool matchMessageContents(JMSMessage jmsMessage, MessageMatchRule messageMatchRule, ADBoolean match)
        {
            if (messageMatchRule.getMessageContent() != null)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("message content matching");
                }
                // The rule's content type must equal the message's type; for types other than TEXT
                // and MAP only this equality is checked and the flag is left as it was.
                if (messageMatchRule.getMessageContent().getMessageMatchType() != jmsMessage.getMessageType())
                    return false;
                
                if (jmsMessage.getMessageType() == MessageType.TEXT)
                {
                    // The cast relies on the type check above; a TEXT message that is not a
                    // TextMessage throws, which matchMessage reports as no match.
                    TextMessage textMessage = (TextMessage)jmsMessage;
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"message content matching - text message -{messageMatchRule.getMessageContent().getTextMessageMatchData()}- with {textMessage.getText()}");
                    }
                    // A null text match data in the rule throws here and is likewise reported as
                    // no match.
                    if (messageMatchRule.getMessageContent().getTextMessageMatchData().matchString(textMessage.getText()))
                    {
                        if(logger.IsDebugEnabled) {
                            logger.Debug($"Text message content matched -{textMessage.getText()}");
                        }
                        match.set(true);
                    }
                    else
                    {
                        return false;
                    }
                }
                if (jmsMessage.getMessageType() == MessageType.MAP)
                {
                    if (!matchMapMessageProperties(jmsMessage, messageMatchRule, match))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Follows the same per-entry rules as matchMessageProperties over the map body's items,
        /// except that the flag is set for each passing entry and a null or empty item list passes
        /// without setting it.
        /// </summary>
        private bool matchMapMessageProperties(JMSMessage message, MessageMatchRule messageMatchRule, ADBoolean match)
        {
            MapMessage mapMessage = (MapMessage)message;
            if (messageMatchRule.getMessageContent().getMapMessageMatchData() != null)
            {
                foreach (MessagePropertyMatchData messageMatchData in messageMatchRule.getMessageContent().getMapMessageMatchData())
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"matching message properties [{messageMatchData.getMatchType()}");
                    }
                    bool paramMatch = false;
                    if (messageMatchData.getMatchType() != null)
                    {
                        switch (messageMatchData.getMatchType().Value)
                        {
                            case PropertyMatchType.CHECK_FOR_EXISTENCE:
                                if (mapMessage.itemExists(messageMatchData.getName()))
                                {
                                    if (logger.IsDebugEnabled)
                                    {
                                        logger.Debug($"map message has property [{messageMatchData.getName()}");
                                    }
                                    paramMatch = true;
                                }
                                break;
                            case PropertyMatchType.CHECK_FOR_NON_EXISTENCE:
                                if (mapMessage.itemExists(messageMatchData.getName()))
                                {
                                    paramMatch = true;
                                }
                                break;
                            case PropertyMatchType.COMPARE_VALUE:
                                if (matchMapMessageItem(messageMatchData, mapMessage))
                                {
                                    if (logger.IsDebugEnabled)
                                    {
                                        logger.Debug($"map message matches property value for[{messageMatchData.getName()}");
                                    }
                                    paramMatch = true;
                                }
                                break;
                        }
                    }

                    // A null match type fails both tests below, so such an entry passes and leaves
                    // the flag unchanged.
                    if ((messageMatchData.getMatchType() == PropertyMatchType.CHECK_FOR_EXISTENCE) ||
                        (messageMatchData.getMatchType() == PropertyMatchType.COMPARE_VALUE))
                    {
                        if (!paramMatch)
                        {
                            return false;
                        }
                        match.set(true);
                    }

                    if (messageMatchData.getMatchType() == PropertyMatchType.CHECK_FOR_NON_EXISTENCE)
                    {
                        if (paramMatch)
                        {
                            return false;
                        }
                        match.set(true);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Parses the rule's pattern as the entry's declared type and compares it with the message
        /// property by equality; STRING alone uses the StringMatch pattern match, and a null type
        /// returns false.
        /// </summary>
        private bool matchProperty(MessagePropertyMatchData messageMatchData, JMSMessage jmsMessage)
        {
            string name = messageMatchData.getName();

            if (messageMatchData.getType() != null)
            {
                switch (messageMatchData.getType().Value)
                {
                    case JMSPropertyType.BOOLEAN:
                        // Convert.ToBoolean accepts "true" or "false" in any letter case; other
                        // text throws FormatException.
                        return Convert.ToBoolean(messageMatchData.getValue().getMatchPattern()) == jmsMessage.getBooleanProperty(name);

                    case JMSPropertyType.BYTE:
                        // Parsing uses the current culture; text out of range for the type, such
                        // as "300" for BYTE, throws OverflowException, which matchMessage reports
                        // as no match.
                        return Convert.ToByte(messageMatchData.getValue().getMatchPattern()).Equals(jmsMessage.getByteProperty(name));

                    case JMSPropertyType.DOUBLE:
                        // Invariant culture makes "1.5" parse the same under any locale; equality
                        // is exact, so the property must hold the very double the text parses to.
                        return Convert.ToDouble(messageMatchData.getValue().getMatchPattern(), CultureInfo.InvariantCulture).Equals(jmsMessage.getDoubleProperty(name));

                    case JMSPropertyType.FLOAT:
                        return Convert.ToSingle(messageMatchData.getValue().getMatchPattern(), CultureInfo.InvariantCulture).Equals(jmsMessage.getFloatProperty(name));

                    case JMSPropertyType.INT:
                        return Convert.ToInt32(messageMatchData.getValue().getMatchPattern()).Equals(jmsMessage.getIntProperty(name));

                    case JMSPropertyType.LONG:
                        return Convert.ToInt64(messageMatchData.getValue().getMatchPattern()).Equals(jmsMessage.getLongProperty(name));

                    case JMSPropertyType.STRING:
                        return messageMatchData.getValue().matchString(jmsMessage.getStringProperty(name));
                }
            }
            return false;
        }
        
        /// <summary>
        /// Same parsing and comparison as matchProperty, reading the map body's item of that name
        /// instead of a message property; integers parse with the current culture, DOUBLE and FLOAT
        /// with invariant culture.
        /// </summary>
        private bool matchMapMessageItem(MessagePropertyMatchData messageMatchData, MapMessage mapMessage)
        {
            string name = messageMatchData.getName();
            if(messageMatchData.getType() != null)
            { 
                switch (messageMatchData.getType().Value)
                {
                    case JMSPropertyType.BOOLEAN:
                        return Convert.ToBoolean(messageMatchData.getValue().getMatchPattern()) == mapMessage.getBoolean(name);

                    case JMSPropertyType.BYTE:
                        return Convert.ToByte(messageMatchData.getValue().getMatchPattern()).Equals(mapMessage.getByte(name));

                    case JMSPropertyType.DOUBLE:
                        return Convert.ToDouble(messageMatchData.getValue().getMatchPattern(), CultureInfo.InvariantCulture).Equals(mapMessage.getDouble(name));

                    case JMSPropertyType.FLOAT:
                        return Convert.ToSingle(messageMatchData.getValue().getMatchPattern(), CultureInfo.InvariantCulture).Equals(mapMessage.getFloat(name));

                    case JMSPropertyType.INT:
                        return Convert.ToInt32(messageMatchData.getValue().getMatchPattern()).Equals(mapMessage.getInt(name));

                    case JMSPropertyType.LONG:
                        return Convert.ToInt64(messageMatchData.getValue().getMatchPattern()).Equals(mapMessage.getLong(name));

                    case JMSPropertyType.STRING:
                        return messageMatchData.getValue().matchString(mapMessage.getString(name));
                }
            }
            return false;
        }
    }
}
