/*
 * Describes one HTTP error built from an HttpErrorCodeConfig and an error code string. The
 * constructor derives the key and the name from the configured message and the code. getSummary
 * builds a prefixed summary on first use and caches it, and ToString prints the key, name, summary
 * and config. The integer error code is kept separate from the code string and is only changed
 * through setErrorCode.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{
	using System;
	using System.Text;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
	using ErrorType = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorType;
	using ErrorConfiguration = com.alvirel.ee.controller.api.dto.ErrorConfiguration;
	using CustomActivityNamingRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule;
	using HttpErrorDocumentContext = com.alvirel.ee.util.collections.vi.b;
	using PercentileText = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha;
	using WrapperText = AlviRel.Utils.Wrappers.br;
	using MetricText = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi;

	/// <summary>
	/// Model object that contains the details about an HTTP error and it's configuration.
	/// </summary>
	public class HttpErrorCodeObject : StringError
	{
		private HttpErrorDocumentContext @object = new HttpErrorDocumentContext();
		private static readonly string SUMMARY_PREFIX = CustomActivityNamingRule.u(5L, 7, 1655671845, 1L);

		public HttpErrorCodeObject(HttpErrorCodeConfig codeConfig, string errorCode) : base(codeConfig.getErrorMessage())
		{
			@object.HttpErrorCodeConfig = codeConfig;
			this.errorCodeString = errorCode;
			// For message "Not Found" and code "404", the key is "Not Found", then SEPARATOR, then
			// "404"; the builder capacity is only a sizing hint.
			key = (new StringBuilder(codeConfig.getErrorMessage().Length + 1 + errorCode.Length)).Append(codeConfig.getErrorMessage()).Append(AErrorObject.SEPARATOR).Append(errorCode).ToString();
			name = key;
		}

		public override string getSummary()
		{
			// Built on the first call and reused afterwards, so errorCodeString is not read again
			// later.
			if (summary == null)
			{
				summary = (new StringBuilder(SUMMARY_PREFIX)).Append(errorCodeString).ToString();
			}
			return summary;
		}


		/// <returns> the codeConfig </returns>
		public virtual HttpErrorCodeConfig getCodeConfig()
		{
			return @object.HttpErrorCodeConfig;
		}

		public override Nullable<ErrorType> getType()
		{
			return ErrorType.HTTP_ERROR_CODE;
		}

		public override int getErrorCode()
		{
			// Returns the inherited integer field, which this constructor does not set; it is not
			// parsed from the code string.
			return errorCode;
		}

		public override void setErrorCode(int errorCode)
		{
			this.errorCode = errorCode;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(ErrorConfiguration.j(5, 847564294, typeof(com.ralbevel.ee.dto.pb.MemoryConfigurationInfo), 'â'));
			sb.Append(PercentileText.p(3L, 7, 1859159154) + key + '\'');
			sb.Append(WrapperText.s(7, 13, 5, 1011693591) + name + '\'');
			// Reads the field directly, so summary prints as null until getSummary has run.
			sb.Append(MetricText.l(null, 1289247697, '\u009F', 8) + summary + '\'');
			sb.Append('}' + WrapperText.s(6, 17, 9, 1011694629) + @object.HttpErrorCodeConfig);
			return sb.ToString();
		}
	}
}
