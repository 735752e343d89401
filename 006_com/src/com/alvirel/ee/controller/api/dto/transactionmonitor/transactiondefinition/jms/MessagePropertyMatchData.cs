/*
 * Describes one message property condition: property name, its JMS type, how to match it and a
 * value pattern. Equality covers all four fields, and the hash code is computed lazily and cached
 * per instance.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
	using System;

    public class MessagePropertyMatchData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = -7140054542265742665L;
        
		private string name;
		private Nullable<JMSPropertyType> type;
		private Nullable<PropertyMatchType> matchType;
		private StringMatch value;

		/// <summary>
		/// NonSerialized, so a deserialized copy recomputes the hash on first call.
		/// </summary>
		[NonSerialized]
		private Nullable<int> hashCode;

		public MessagePropertyMatchData()
		{
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}

		public virtual void setType(Nullable<JMSPropertyType> type)
		{
			this.type = type;
		}

		public virtual void setMatchType(Nullable<PropertyMatchType> matchType)
		{
			this.matchType = matchType;
		}

		public virtual void setValue(StringMatch value)
		{
			this.value = value;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual Nullable<JMSPropertyType> getType()
		{
			return type;
		}

		public virtual Nullable<PropertyMatchType> getMatchType()
		{
			return matchType;
		}

		public virtual StringMatch getValue()
		{
			return value;
		}
		/// <summary>
		/// name uses object.Equals, so two null names are equal; type and matchType use lifted
		/// nullable equality, where two nulls are equal; value is compared null-aware through its
		/// own Equals.
		/// </summary>
		public override bool Equals(object o)
		{
			if (!(o is MessagePropertyMatchData))
			{
				return false;
			}

			MessagePropertyMatchData matchData = (MessagePropertyMatchData) o;

			if (!object.Equals(name, matchData.getName()))
			{
				return false;
			}

			if (type != matchData.getType())
			{
				return false;
			}

			if (matchType != matchData.getMatchType())
			{
				return false;
			}

			if (value != null ? !value.Equals(matchData.getValue()) : matchData.getValue() != null)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			if (!hashCode.HasValue)
			{
				hashCode = calculateHashCode(name, type, matchType, value);
			}
			return hashCode.Value;
		}

		/// <summary>
		/// With name "x" and every other field null, the result is 37 * 17 + hash of "x", that is
		/// 629 plus that hash; null arguments are skipped rather than counted as 0.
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

		public override string ToString()
		{
			return "Message Property Match Data [" + name + "] Type [" + type + "] Match Type [" + matchType + "] Value [" + value + "]";
		}
	}
}
