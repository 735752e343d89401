/*
 * Identifies a message destination to match by its type and a name pattern, with value equality so
 * instances can be compared or used as hash keys. The hash code is computed lazily on first
 * request and cached per instance.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
	using System;

    public class DestinationMatchData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = -580923667109914722L;

		private Nullable<MessageDestinationType> destinationType;
		private StringMatch destinationNameData;

		/// <summary>
		/// Marked NonSerialized, so a deserialized copy starts without a cached value and computes
		/// it on first use.
		/// </summary>
		[NonSerialized]
		private Nullable<int> hashCode;

		public DestinationMatchData(Nullable<MessageDestinationType> destinationType, StringMatch destinationNameData)
		{
			this.destinationType = destinationType;
			this.destinationNameData = destinationNameData;
		}

		public DestinationMatchData()
		{
		}

		public virtual void setDestinationType(Nullable<MessageDestinationType> destinationType)
		{
			this.destinationType = destinationType;
		}

		public virtual void setDestinationNameData(StringMatch destinationNameData)
		{
			this.destinationNameData = destinationNameData;
		}

		public virtual Nullable<MessageDestinationType> getDestinationType()
		{
			return destinationType;
		}

		public virtual StringMatch getDestinationNameData()
		{
			return destinationNameData;
		}

		public override int GetHashCode()
		{
			if (!hashCode.HasValue)
			{
				hashCode = calculateHashCode(destinationType, destinationNameData);
			}
			return hashCode.Value;
		}

		/// <summary>
		/// Starts at 17 and folds in each non-null argument as 37 * result + hash, wrapping on
		/// overflow; a null destination type boxes to null and is skipped, so with both fields null
		/// the result is 17.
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

		/// <summary>
		/// Destination types compare with lifted nullable equality, where two nulls are equal.
		/// </summary>
		public override bool Equals(object o)
		{
			if (!(o is DestinationMatchData))
			{
				return false;
			}
			DestinationMatchData matchData = (DestinationMatchData) o;

            // Two null destinationNameData values count as equal.
            return (destinationType == matchData.getDestinationType()) && object.Equals(destinationNameData, matchData.getDestinationNameData());
		}

		public override string ToString()
		{
			return "Destination Match Data -" + destinationType + "-" + destinationNameData;
		}
	}
}
