/*
 * Holds a named rule that decides whether an HTTP host, port, URL and query all satisfy their
 * StringMatch conditions. Each setter both stores its matcher and appends a readable clause to a
 * shared display string, so calling a setter again adds another clause rather than replacing the
 * earlier one. isMatch combines the four matchers, and equality and hashing depend on the name
 * alone.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation
{
	public class CustomHTTPBackend
	{

		private readonly String name;
		private StringMatch hostMatch;
		private StringMatch portMatch;
		private StringMatch urlMatch;
		private StringMatch queryMatch;
		private System.Text.StringBuilder displayString;
		private bool converge;

		public CustomHTTPBackend(String name)
		{
			this.name = name;
			// Every matcher starts as StringMatch.ALWAYS_MATCH, so a condition that is never set
			// does not restrict isMatch.
			hostMatch = StringMatch.ALWAYS_MATCH;
			portMatch = StringMatch.ALWAYS_MATCH;
			urlMatch = StringMatch.ALWAYS_MATCH;
			queryMatch = StringMatch.ALWAYS_MATCH;
			// Built only by the setters; setting host and then port yields "Host <type> pattern
			// and Port <type> pattern", in call order.
			displayString = new System.Text.StringBuilder();
		}

		public virtual String getName()
		{
			return name;
		}

		public virtual void setHostMatch(StringMatch hostMatch)
		{
			this.hostMatch = hostMatch;
			appendCondition("Host", hostMatch);
		}

		private System.Text.StringBuilder appendCondition(String match, StringMatch hostMatch)
		{
			// " and " is added only once a clause already exists, so the first clause has no
			// leading separator.
			if (displayString.Length > 0)
			{
				displayString.Append(" and ");
			}
			// The match type's enum name is lowercased and wrapped in angle brackets ahead of the
			// pattern.
			return displayString.Append(match).Append(" <").Append(EnumHelper.getName<StringMatchType>((int)hostMatch.getMatchType().Value, hostMatch.getMatchType()).ToLower()).Append("> ").Append(hostMatch.getMatchPattern());
		}

		public virtual void setPortMatch(StringMatch portMatch)
		{
			this.portMatch = portMatch;
			appendCondition("Port", portMatch);
		}

		public virtual void setUrlMatch(StringMatch urlMatch)
		{
			this.urlMatch = urlMatch;
			appendCondition("Url", urlMatch);
		}

		public virtual void setQueryMatch(StringMatch queryMatch)
		{
			this.queryMatch = queryMatch;
			appendCondition("Query", queryMatch);
		}

		public virtual String getDisplayString()
		{
			return displayString.ToString();
		}

		public virtual bool isConverge()
		{
			return converge;
		}

		public virtual void setConverge(bool converge)
		{
			this.converge = converge;
		}

		public virtual bool isMatch(HTTPHost httpHost)
		{
			String host = httpHost.getHost();
			String port = httpHost.getPort();
			String url = httpHost.getUrl();
			String query = httpHost.getQuery();
			// All four components must match; evaluation stops at the first matcher that fails.
			return ((hostMatch.matchString(host) && portMatch.matchString(port) && urlMatch.matchString(url) && queryMatch.matchString(query)));
		}

		public override String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("CustomHTTPBackend");
			sb.Append("{name='").Append(name).Append('\'');
			sb.Append("converge='").Append(converge).Append('\'');
			sb.Append(", Match=").Append(displayString);
			sb.Append('}');
			return sb.ToString();
		}

		public override bool Equals(Object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}

			CustomHTTPBackend that = (CustomHTTPBackend) o;

			// Only the name decides equality, matching GetHashCode, so two rules with different
			// matchers or converge flags still compare equal.
			if (!name.Equals(that.name))
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return name.GetHashCode();
		}
	}

}
