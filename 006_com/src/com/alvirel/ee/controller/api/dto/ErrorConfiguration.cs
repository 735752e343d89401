/*
 * Holds error-detection settings as plain mutable fields behind get/set pairs, and ToString
 * renders all of them on one line. Nothing validates or defaults a value: arrays start null, flags
 * false and both numeric limits zero. Arrays are stored and returned by reference, so a caller
 * that edits a returned array also changes this object.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System.Text;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using com.alvirel.ee.util.collections;

	/// <summary>
	/// Application-wide error detection: exceptions, loggers and messages to ignore, HTTP codes and
	/// redirect pages that count as errors, stack trace limits and per-entity overrides.
	/// </summary>
	public class ErrorConfiguration : APersistentObject, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private string[] ignoreExceptions;
		private string[] ignoreLoggerNames;
		private CustomLoggerDefinition[] customerLoggerDefinitions;
		private HttpErrorReturnCode[] httpErrorReturnCodes;
		private ErrorRedirectPage[] errorRedirectPages;
		/// <summary>
		/// The disable flags here and disableSLF4JLogging have setters only; within this class
		/// ToString is their only reader.
		/// </summary>
		private bool disableJavaLogging;
		private bool disableLog4JLogging;
		private bool disableDefaultHTTPErrorCode;
		/// <summary>
		/// These pattern arrays are kept apart from the plain string lists, and no method here
		/// combines the two.
		/// </summary>
		private StringMatch[] ignoreExceptionMsgPatterns;
		private bool captureLoggerErrorAndFatalMessages;
		private StringMatch[] ignoreLoggerMsgPatterns;
		/// <summary>
		/// Both limits stay zero until set, and nothing here clamps negative values.
		/// </summary>
		private int maxFramesInRootCause;
		private int stackTraceLineLimit;
		private bool markTransactionAsErrorOnErrorMessageLog;
		private bool disableSLF4JLogging;
		/// <summary>
		/// The per-entity overrides are only stored here; this class never applies them over the
		/// application-wide fields.
		/// </summary>
		private EntityErrorConfiguration[] entityErrorConfigurations;

		/// <summary>
		/// Returns the stored array itself, not a copy, and returns null when nothing was set.
		/// </summary>
		public virtual string[] getIgnoreExceptions()
		{
			return ignoreExceptions;
		}

		/// <summary>
		/// Keeps the caller's array without copying it, so later edits by the caller show through;
		/// null is accepted.
		/// </summary>
		public virtual void setIgnoreExceptions(string[] ignoreExceptions)
		{
			this.ignoreExceptions = ignoreExceptions;
		}

		public virtual string[] getIgnoreLoggerNames()
		{
			return ignoreLoggerNames;
		}

		public virtual void setIgnoreLoggerNames(string[] ignoreLoggerNames)
		{
			this.ignoreLoggerNames = ignoreLoggerNames;
		}

		public virtual CustomLoggerDefinition[] getCustomerLoggerDefinitions()
		{
			return customerLoggerDefinitions;
		}

		public virtual void setCustomerLoggerDefinitions(CustomLoggerDefinition[] customerLoggerDefinitions)
		{
			this.customerLoggerDefinitions = customerLoggerDefinitions;
		}

		public virtual HttpErrorReturnCode[] getHttpErrorReturnCodes()
		{
			return httpErrorReturnCodes;
		}

		public virtual void setHttpErrorReturnCodes(HttpErrorReturnCode[] httpErrorReturnCodes)
		{
			this.httpErrorReturnCodes = httpErrorReturnCodes;
		}

		public virtual ErrorRedirectPage[] getErrorRedirectPages()
		{
			return errorRedirectPages;
		}

		public virtual void setErrorRedirectPages(ErrorRedirectPage[] errorRedirectPages)
		{
			this.errorRedirectPages = errorRedirectPages;
		}

		public virtual void setDisableJavaLogging(bool disableJavaLogging)
		{
			this.disableJavaLogging = disableJavaLogging;
		}

		public virtual void setDisableLog4JLogging(bool disableLog4JLogging)
		{
			this.disableLog4JLogging = disableLog4JLogging;
		}

		public virtual void setDisableDefaultHTTPErrorCode(bool disableDefaultHTTPErrorCode)
		{
			this.disableDefaultHTTPErrorCode = disableDefaultHTTPErrorCode;
		}

		public virtual StringMatch[] getIgnoreExceptionMsgPatterns()
		{
			return ignoreExceptionMsgPatterns;
		}

		public virtual void setIgnoreExceptionMsgPatterns(StringMatch[] ignoreExceptionMsgPatterns)
		{
			this.ignoreExceptionMsgPatterns = ignoreExceptionMsgPatterns;
		}

		public virtual bool isCaptureLoggerErrorAndFatalMessages()
		{
			return captureLoggerErrorAndFatalMessages;
		}

		public virtual void setCaptureLoggerErrorAndFatalMessages(bool captureLoggerErrorAndFatalMessages)
		{
			this.captureLoggerErrorAndFatalMessages = captureLoggerErrorAndFatalMessages;
		}

		public virtual StringMatch[] getIgnoreLoggerMsgPatterns()
		{
			return ignoreLoggerMsgPatterns;
		}

		public virtual void setIgnoreLoggerMsgPatterns(StringMatch[] ignoreLoggerMsgPatterns)
		{
			this.ignoreLoggerMsgPatterns = ignoreLoggerMsgPatterns;
		}

		public virtual int getMaxFramesInRootCause()
		{
			return maxFramesInRootCause;
		}

		public virtual void setMaxFramesInRootCause(int maxFramesInRootCause)
		{
			this.maxFramesInRootCause = maxFramesInRootCause;
		}

		public virtual int getStackTraceLineLimit()
		{
			return stackTraceLineLimit;
		}

		public virtual void setStackTraceLineLimit(int stackTraceLineLimit)
		{
			this.stackTraceLineLimit = stackTraceLineLimit;
		}

		public virtual bool isMarkTransactionAsErrorOnErrorMessageLog()
		{
			return markTransactionAsErrorOnErrorMessageLog;
		}

		public virtual void setMarkTransactionAsErrorOnErrorMessageLog(bool markTransactionAsErrorOnErrorMessageLog)
		{
			this.markTransactionAsErrorOnErrorMessageLog = markTransactionAsErrorOnErrorMessageLog;
		}

		public virtual void setDisableSLF4JLogging(bool disableSLF4JLogging)
		{
			this.disableSLF4JLogging = disableSLF4JLogging;
		}

		public virtual EntityErrorConfiguration[] getEntityErrorConfigurations()
		{
			return entityErrorConfigurations;
		}

		public virtual void setEntityErrorConfigurations(EntityErrorConfiguration[] entityErrorConfigurations)
		{
			this.entityErrorConfigurations = entityErrorConfigurations;
		}

		/// <summary>
		/// Arrays go through CollectionHelper.arrayToString and scalars through Append, in
		/// field-declaration order. A new field appears in the output only if a line is added here.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ErrorConfiguration");
			sb.Append("[ignoreExceptions=").Append(CollectionHelper.arrayToString(ignoreExceptions));
			sb.Append(", ignoreLoggerNames=").Append(CollectionHelper.arrayToString(ignoreLoggerNames));
			sb.Append(", customerLoggerDefinitions=").Append(CollectionHelper.arrayToString(customerLoggerDefinitions));
			sb.Append(", httpErrorReturnCodes=").Append(CollectionHelper.arrayToString(httpErrorReturnCodes));
			sb.Append(", errorRedirectPages=").Append(CollectionHelper.arrayToString(errorRedirectPages));
			sb.Append(", disableJavaLogging=").Append(disableJavaLogging);
			sb.Append(", disableLog4JLogging=").Append(disableLog4JLogging);
			sb.Append(", disableDefaultHTTPErrorCode=").Append(disableDefaultHTTPErrorCode);
			sb.Append(", ignoreExceptionMsgPatterns=").Append(CollectionHelper.arrayToString(ignoreExceptionMsgPatterns));
			sb.Append(", captureLoggerErrorAndFatalMessages=").Append(captureLoggerErrorAndFatalMessages);
			sb.Append(", ignoreLoggerMsgPatterns=").Append(CollectionHelper.arrayToString(ignoreLoggerMsgPatterns));
			sb.Append(", maxFramesInRootCause=").Append(maxFramesInRootCause);
			sb.Append(", stackTraceLineLimit=").Append(stackTraceLineLimit);
			sb.Append(", markTransactionAsErrorOnErrorMessageLog=").Append(markTransactionAsErrorOnErrorMessageLog);
			sb.Append(", disableSLF4JLogging=").Append(disableSLF4JLogging);
			sb.Append(", entityErrorConfigurations=").Append(CollectionHelper.arrayToString(entityErrorConfigurations));
			// Closes the bracket opened after the class name on the first Append line.
			sb.Append(']');
			return sb.ToString();
		}
	}
}
