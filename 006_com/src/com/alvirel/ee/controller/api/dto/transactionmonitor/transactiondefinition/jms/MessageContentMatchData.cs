/*
 * Describes the body criteria for a message: a message type, plus either map entry conditions or a
 * text pattern depending on that type. Equality looks only at the part that fits the type, and the
 * hash code is computed lazily and cached per instance.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
	using System;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

    public class MessageContentMatchData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{

		private const long serialVersionUID = -586939554824469935L;

		private Nullable<MessageType> messageMatchType;
        private MessagePropertyMatchData[] mapMessageMatchData;
		private StringMatch textMessageMatchData;

		/// <summary>
		/// NonSerialized, so deserialized copies recompute the hash on first call.
		/// </summary>
		[NonSerialized]
		private Nullable<int> hashCode;

        public MessageContentMatchData()
        {
        }

		public virtual void setMapMessageMatchData(MessagePropertyMatchData[] mapMessageMatchData)
		{
			this.mapMessageMatchData = mapMessageMatchData;
		}

		public virtual void setTextMessageMatchData(StringMatch textMessageMatchData)
		{
			this.textMessageMatchData = textMessageMatchData;
		}

		public virtual MessagePropertyMatchData[] getMapMessageMatchData()
		{
			return mapMessageMatchData;
		}

		public virtual StringMatch getTextMessageMatchData()
		{
			return textMessageMatchData;
		}

		public virtual Nullable<MessageType> getMessageMatchType()
		{
			return messageMatchType;
		}

		public virtual void setMessageMatchType(Nullable<MessageType> messageMatchType)
		{
			this.messageMatchType = messageMatchType;
		}

		public override int GetHashCode()
		{
			if (!hashCode.HasValue)
			{
                // The array is folded into one value by
                // CollectionHelper.getJavaAlgorithmArrayHashCode before combining; the text
                // pattern is hashed whatever the message type.
                hashCode = calculateHashCode(messageMatchType, CollectionHelper.getJavaAlgorithmArrayHashCode(mapMessageMatchData), textMessageMatchData);
			}
			return hashCode.Value;
		}

		/// <summary>
		/// Same scheme as the other match data types: start at 17, then 37 * result + hash for each
		/// non-null argument.
		/// </summary>
		private static int calculateHashCode(params object[] hashCodeArgs)
		{
			int result = 17;

			foreach (object data in hashCodeArgs)
			{
				if (data != null)
				{
					result = 37 * result + data.GetHashCode();
				}
			}
			return result;
		}

		public override bool Equals(object o)
		{
			if (!(o is MessageContentMatchData))
			{
				return false;
			}

			MessageContentMatchData matchData = (MessageContentMatchData) o;

			if (messageMatchType != matchData.getMessageMatchType())
			{
				return false;
			}

			// For TEXT only the text pattern is compared, so differing map data is ignored; for
			// MAP only the arrays are compared through CollectionHelper.arrayEquals.
			if (messageMatchType == MessageType.TEXT)
			{
                return object.Equals(textMessageMatchData, matchData.getTextMessageMatchData());
			}

			if (messageMatchType == MessageType.MAP)
			{
				return CollectionHelper.arrayEquals(mapMessageMatchData, matchData.getMapMessageMatchData());
			}

			return false;
		}

		/// <summary>
		/// Map entry conditions are not printed.
		/// </summary>
		public override string ToString()
		{
			return "Message Content Match Data -" + messageMatchType + "-" + textMessageMatchData;
		}
	}

}
