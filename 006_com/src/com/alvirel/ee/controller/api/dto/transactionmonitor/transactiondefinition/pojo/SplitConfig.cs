/*
 * Pairs an integer split operation type with an optional text value and gives the pair value
 * equality; POJOMatchRule keeps an array of these and feeds it into its own Equals and hash code.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{

	public class SplitConfig : com.alvirel.ee.util.collections.RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{

        private const long serialVersionUID = 1L;

		private int splitOperationType;

		private string splitOperation;

		public virtual int getSplitOperationType()
		{
			return splitOperationType;
		}

		public virtual void setSplitOperationType(int splitOperationType)
		{
			this.splitOperationType = splitOperationType;
		}

		public virtual string getSplitOperation()
		{
			return splitOperation;
		}

		public virtual void setSplitOperation(string splitOperation)
		{
			this.splitOperation = splitOperation;
		}

		/// <summary>
		/// equals </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Checks the exact runtime type, so a subclass instance never equals a SplitConfig; a
			// null o returns false.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			SplitConfig that = (SplitConfig) o;

			if (splitOperationType != that.splitOperationType)
			{
				return false;
			}
			// Null text equals only null text; otherwise the strings are compared with
			// string.Equals.
			if (splitOperation != null ? !splitOperation.Equals(that.splitOperation) : that.splitOperation != null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// hash code </summary>
		public override int GetHashCode()
		{
			// Starts from the type code and mixes in the text hash with a factor of 31; with type
			// 2 and null text the result is 62.
			int result = splitOperationType;
			result = 31 * result + (splitOperation != null ? splitOperation.GetHashCode() : 0);
			return result;
		}
	}

}
