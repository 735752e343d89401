/*
 * Resolves a name for a transaction from one string property of a JMS message. The payload must be
 * a JMSMessage, and the configuration map supplies which property to read under the
 * "property-name" key. The method returns the property's value, or null when no property is
 * configured or the message has no string value for it.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.config.naming
{
	public class MessagePropertyNamingScheme : AJMSNamingScheme
	{
		public const string PROPERTY_NAME = "property-name";

		private static readonly ILogger logger = new LazyLogger("com.alvirel.MessagePropertyNamingScheme");

		public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
		{
			// A payload of any other type makes this cast throw InvalidCastException.
			JMSMessage jmsMessage = (JMSMessage)matchPointPayload;
			string propertyName = properties.get(PROPERTY_NAME);
			string val;

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"looking for message property [{propertyName}]");
			}

			// No configured key means there is nothing to look up, so null is returned before the
			// message is touched.
			if (propertyName == null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"message property not found [{propertyName}]");
				}
				return null;
			}

			// A null from the reflector covers both a missing property and a lookup that failed
			// and was logged.
			val = jmsMessage.getStringProperty(propertyName);
			if (val != null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"returning message property value  [{val}]");
				}
				return val;
			}

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"message property not found [{propertyName}]");
			}

			return null;
		}
	}
}
