namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{
	using StringError = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.StringError;
	using ErrorType = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorType;

	using System.Text;

    /// <summary>
	/// Represents an HttpError Code object. When agent detects an http error
	/// we create the error object for the header and log the errormsg with the context
	/// </summary>
	public class HttpErrorCodeObject : StringError
	{
		// the text prefix present before the context in the error summary
		private const string HTTP_ERROR_PREFIX = "HTTP error code : ";

		// the error code config this object was created for
		private readonly HttpErrorCodeConfig codeConfig;
		// the input context, such as the URI
		private readonly string context;
		//the error code matched by the URL request
		private int errorCode;

		/// <param name="codeConfig"> </param>
		/// <param name="context"> </param>
		public HttpErrorCodeObject(HttpErrorCodeConfig codeConfig, string context) : base(codeConfig.getErrorMessage())
        {
			this.codeConfig = codeConfig;
			this.context = context;
			// A null context throws here. The key is the error message, the separator, and then
			// the context.
			StringBuilder sb = new StringBuilder(codeConfig.getErrorMessage().Length + 1 + context.Length);
			this.key = sb.Append(codeConfig.getErrorMessage()).Append(SEPARATOR).Append(context).ToString();
			// Since the name equals the key, errors with the same message but different contexts
			// are reported under different names.
			this.name = this.key; //In this case, the name and the key are the same
		}

		/// <summary>
		/// The summary is built lazily and cached. It shows only the context, not the error
		/// message.
		/// </summary>
		public override string getSummary()
		{
			if (summary == null)
			{
				StringBuilder sb = new StringBuilder(HTTP_ERROR_PREFIX);
				sb.Append(context);
				this.summary = sb.ToString();
			}
			return summary;
		}

		/// <returns> the codeConfig </returns>
		public virtual HttpErrorCodeConfig getCodeConfig()
		{
			return codeConfig;
		}

		public override ErrorType? getType()
		{
			return ErrorType.HTTP_ERROR_CODE;
		}

		public override int getErrorCode()
		{
			return errorCode;
		}

		/// <summary>
		/// The error code is held apart from codeConfig, so one shared range config can still carry
		/// the specific code that was observed.
		/// </summary>
		public override void setErrorCode(int errorCode)
		{
			this.errorCode = errorCode;
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("HttpErrorCodeObject");
			sb.Append("{key='").Append(key).Append('\'');
			sb.Append(", name='").Append(name).Append('\'');
			sb.Append(", summary='").Append(summary).Append('\'');
			sb.Append('}');
			sb.Append("HttpErrorCodeConfig").Append(codeConfig);
			return sb.ToString();
		}
	}
}
