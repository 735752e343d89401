namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{
	using StringError = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.StringError;
	using ErrorType = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorType;

	using System.Text;

	/// <summary>
	/// Represents the custom error page object triggered by its configured pattern match.
	/// 
	/// When an error page object's pattern matches, we create the error object/metric
	/// for it. The summary includes error page name and matched pattern.
	/// </summary>
	public class ErrorPageObject : StringError
	{
		// the text prefix present before the page name in error page summary to ensure that error page name has a non-conflicting error event summary
		private const string ERROR_PAGE_PREFIX = "Error Page - ";
		// the text present after the page name in error page summary to ensure context details about the error page match are included
		private const string ERROR_PAGE_SUFFIX = " matched rule ";

		// the error page config containing the captured name and matched pattern
		private readonly ErrorPageConfig pageConfig;
		// the input context, such as the URI
		private readonly string context;

		/// <param name="pageConfig"> </param>
		/// <param name="context"> </param>
		public ErrorPageObject(ErrorPageConfig pageConfig, string context) :  base(pageConfig.getName())
		{
			this.name = pageConfig.getName();
			this.pageConfig = pageConfig;
			this.context = context;
			StringBuilder sb = new StringBuilder(name.Length + 1 + context.Length);
			this.key = sb.Append(name).Append(SEPARATOR).Append(context).ToString();
		}

		public override string getSummary()
		{
			// The summary is built lazily on first use and cached. ToString shows null until
			// getSummary has been called.
			if (summary == null)
			{
				StringBuilder sb = new StringBuilder(ERROR_PAGE_PREFIX);
				// For example, context "/checkout" and page "oops" give "Error Page - /checkout
				// matched rule oops".
				sb.Append(context).Append(ERROR_PAGE_SUFFIX).Append(pageConfig.getName());
				this.summary = sb.ToString();
			}
			return summary;
		}

		/// <returns> the context </returns>
		public virtual string getContext()
		{
			return context;
		}

		public override ErrorType? getType()
		{
			return ErrorType.ERROR_PAGE;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ErrorPageObject");
			sb.Append("{key='").Append(key).Append('\'');
			sb.Append(", name='").Append(name).Append('\'');
			sb.Append(", summary='").Append(summary).Append('\'');
			sb.Append(", context='").Append(context).Append('\'');
			sb.Append('}');
			return sb.ToString();
		}
	}
}
