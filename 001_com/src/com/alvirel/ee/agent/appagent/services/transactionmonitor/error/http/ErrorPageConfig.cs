namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;

	using System.Text;

    /// <summary>
	/// Holds error page configuration data
	/// </summary>
	public class ErrorPageConfig
	{
		// the error page key name
		private string name;
		// the match pattern and match type for this error page.
		private StringMatch match;

		/// <param name="name"> </param>
		/// <param name="match"> </param>
		public ErrorPageConfig(string name, StringMatch match)
		{
			this.name = name;
			this.match = match;
		}

		/// <returns> the name </returns>
		public virtual string getName()
		{
			return name;
		}

		/// <returns> the match </returns>
		public virtual StringMatch getMatch()
		{
			return match;
		}

		/// <param name="uri"> </param>
		/// <returns> true if this page matched the input uri </returns>
		public virtual bool isMatch(string uri)
		{
			// Matching is delegated entirely to StringMatch, so the pattern and match type
			// configured there decide it.
			return match.matchString(uri);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ErrorPageConfig");
			sb.Append("[name='").Append(name).Append('\'');
			sb.Append(", match=").Append(match);
			sb.Append(']');
			return sb.ToString();
		}
	}

}
