/*
 * Pairs an error-page name with a StringMatch rule; ErrorPageObject takes its display name from
 * getName.
 */
using System.Text;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{

	public class ErrorPageConfig
	{
		private string name;
		private StringMatch match;

		public ErrorPageConfig(string name, StringMatch match)
		{
			this.name = name;
			this.match = match;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual StringMatch getMatch()
		{
			return match;
		}

		/// <summary>
		/// Whether a URI counts as this error page is decided entirely by the StringMatch's
		/// matchString, given at construction.
		/// </summary>
		public virtual bool isMatch(string uri)
		{
			return match.matchString(uri);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[error_page:");
			sb.Append(", name:'").Append(name).Append("'");
			sb.Append(", match:").Append(match);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
