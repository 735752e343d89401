/*
 * Combines the criteria for matching a message: a correlation ID pattern, property conditions, a
 * destination and a content condition, each optional. Equals and GetHashCode compare and hash all
 * four fields, delegating to the nested match data types' own equality and hashing.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
	using System.Text;
	using ArrayUtils = com.alvirel.ee.util.collections.ArrayUtils;
	using EqualsUtil = com.alvirel.ee.util.collections.EqualsUtil;

    public class MessageMatchRule : IMatchPointRule
	{
        private const long serialVersionUID = -970772944362844002L;

		private StringMatch jmsCorrelationID;
		private MessagePropertyMatchData[] messageProperties;
		private DestinationMatchData destination;
		private MessageContentMatchData messageContent;

		public MessageMatchRule()
		{
		}

		public virtual StringMatch getJmsCorrelationID()
		{
			return jmsCorrelationID;
		}

		public virtual void setJmsCorrelationID(StringMatch jmsCorrelationID)
		{
			this.jmsCorrelationID = jmsCorrelationID;
		}

		public virtual MessagePropertyMatchData[] getMessageProperties()
		{
			return messageProperties;
		}

		public virtual void setMessageProperties(MessagePropertyMatchData[] messageProperty)
		{
            this.messageProperties = messageProperty;
		}

		public virtual DestinationMatchData getDestination()
		{
			return destination;
		}

		public virtual void setDestination(DestinationMatchData destination)
		{
			this.destination = destination;
		}

		public virtual MessageContentMatchData getMessageContent()
		{
			return messageContent;
		}

		public virtual void setMessageContent(MessageContentMatchData messageContent)
		{
			this.messageContent = messageContent;
		}

		/// <summary>
		/// Fields are checked in declaration order and the first mismatch returns false; the
		/// property arrays go through EqualsUtil.safeCompareArrays and the rest through safeEquals.
		/// </summary>
		public override bool Equals(object o)
		{
			if (!(o is MessageMatchRule))
			{
				return false;
			}

			MessageMatchRule matchRule = (MessageMatchRule) o;

			if (!safeEquals(jmsCorrelationID, matchRule.getJmsCorrelationID()))
			{
				return false;
			}

			if (!EqualsUtil.safeCompareArrays(messageProperties, matchRule.getMessageProperties()))
			{
				return false;
			}


			if (!safeEquals(destination, matchRule.getDestination()))
			{
				return false;
			}


			if (!safeEquals(messageContent, matchRule.getMessageContent()))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Unlike the nested types this hash is not cached: it is recomputed on each call with
		/// multiplier 31, and null fields add 0. With only a destination whose hash is d, the steps
		/// give 0, 0, d, then 31 * d.
		/// </summary>
		public override int GetHashCode()
		{
			int result = (jmsCorrelationID != null ? jmsCorrelationID.GetHashCode() : 0);

			result = 31 * result + (messageProperties != null ? ArrayUtils.getHashCode<MessagePropertyMatchData>(messageProperties) : 0);

			result = 31 * result + (destination != null ? destination.GetHashCode() : 0);

			result = 31 * result + (messageContent != null ? messageContent.GetHashCode() : 0);

			return result;
		}

		/// <summary>
		/// Null-aware equality: two nulls are equal, null against a value is unequal, otherwise
		/// me.Equals(other) decides, so the left object's Equals override is used.
		/// </summary>
		private bool safeEquals(object me, object other)
		{
			if (me != null)
			{
				if (!me.Equals(other))
				{
					return false;
				}
			}
			else
			{
				if (other != null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The correlation ID is not printed; null property arrays are skipped, while a null
		/// destination or content still prints empty brackets.
		/// </summary>
		public override string ToString()
		{
            StringBuilder buf = new StringBuilder();
			if (getMessageProperties() != null)
			{
				foreach (MessagePropertyMatchData messageProperty in getMessageProperties())
				{
					buf.Append("Message Property Match Data [").Append(messageProperty).Append("]");
				}
			}

			buf.Append("Destination Match Data [").Append(destination).Append("]");
            buf.Append("Message Content Match Data [").Append(getMessageContent()).Append("]");
			return buf.ToString();
		}
	}

}
