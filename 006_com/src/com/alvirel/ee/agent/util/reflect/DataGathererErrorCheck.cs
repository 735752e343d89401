using System;

namespace com.alvirel.ee.agent.util.reflect
{
	/// <summary>
	/// Class provides information about errors encountered when
    /// methods such as attempting to access details about an 
    /// argument that is not available
	/// </summary>
	public class DataGathererErrorCheck
	{

		/// <summary>
		/// Starts true, so a check nobody touched reads as valid until setValid(false) is called.
		/// </summary>
		private bool valid = true;
		private string errorMessage;


		/// <summary>
		/// Constructor that sets the errorMessage to an empty string.
		/// We do this due to the fact that the BCI injected code checks if the errorMessage is null to 
		/// determine if the code is invoked with the agent. This prevents a NullPointerException
		/// </summary>
		public DataGathererErrorCheck() : base()
		{
			// Starts empty rather than null because injected code treats a null message as running
			// without the agent.
			errorMessage = "";
		}


		/// <summary>
		/// Method is invoked to see if there was an error
		/// </summary>
		/// <returns>boolean if valid</returns>
		public virtual bool isValid()
		{
			return valid;
		}

		/// <summary>
		/// Set valid indicator
		/// </summary>
		/// <param name="valid"> </param>
		public virtual void setValid(bool valid)
		{
			this.valid = valid;
		}

		/// <summary>
		/// Get error message
		/// </summary>
		/// <returns> String of error message.</returns>
		public virtual string getErrorMessage()
		{
			return errorMessage;
		}

		/// <summary>
		/// Set the error message
		/// </summary>
		/// <param name="errorMessage"> The error message.</param>
		public virtual void setErrorMessage(string errorMessage)
		{
			// Accepts null as given, which would undo the empty default that injected code relies
			// on.
			this.errorMessage = errorMessage;
		}

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder("DataGathererErrorCheck{");
			sb.Append("valid=").Append(valid);
			// The message is wrapped in single quotes so an empty message still shows as ''.
			sb.Append(", errorMessage='").Append(errorMessage).Append('\'');
			sb.Append('}');
			return sb.ToString();
		}
	}
}
