/*
 * Holds a validity flag and an error message, starting valid with an empty message. The two
 * setters are independent, so marking it invalid leaves the message unchanged.
 */
using System.Text;

namespace com.alvirel.ee.util.reflect
{

	public class DataGathererErrorCheck
	{

		private bool valid;
		private string errorMessage;

		public DataGathererErrorCheck()
		{
			this.valid = true;
			this.errorMessage = "";
		}

		public virtual bool isValid()
		{
			return valid;
		}

		public virtual void setValid(bool valid)
		{
			this.valid = valid;
		}

		public virtual string getErrorMessage()
		{
			return errorMessage;
		}

		public virtual void setErrorMessage(string errorMessage)
		{
			this.errorMessage = errorMessage;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("DataGathererErrorCheck{");
			sb.Append("valid=").Append(valid);
			// The message is wrapped in single quotes, so an empty message shows as ''.
			sb.Append(", errorMessage='").Append(errorMessage).Append('\'');
			sb.Append('}');
			return sb.ToString();
		}
	}

}
