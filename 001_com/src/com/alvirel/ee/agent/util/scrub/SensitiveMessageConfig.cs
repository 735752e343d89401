/*
 * Bundles one error type with a string-match filter and a redaction pattern, compiling the pattern
 * string once when the object is built. The values are fixed after construction and read only
 * through getters. Equality and hashing use the type and the filter but not the pattern, so two
 * configs that differ only in pattern count as equal.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.stringop;



namespace com.alvirel.ee.agent.util.scrub
{

	using Pattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern;

	/// <summary>
	/// Config for Sensitive Error Message Scrubbing (identified by the SensitiveMessageConfigParser).
	/// </summary>
	public class SensitiveMessageConfig
	{
		private readonly ErrorType messageType;
		private readonly StringMatch stringMatchForMessageFilter;
		private readonly Pattern redactionRegex;

		public SensitiveMessageConfig(ErrorType errorType, StringMatch stringMatchForMessageFilter, string redactionRegex)
		{
			this.messageType = errorType;
			this.stringMatchForMessageFilter = stringMatchForMessageFilter;
			this.redactionRegex = Pattern.compile(redactionRegex);
		}

		public virtual ErrorType getMessageType()
		{
			return messageType;
		}

		public virtual StringMatch getStringMatchForMessageFilter()
		{
			return stringMatchForMessageFilter;
		}

		public virtual Pattern getRedactionRegex()
		{
			return redactionRegex;
		}

		public override bool Equals(object o)
		{
			if ((object) this == o)
			{
				return true;
			}
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			SensitiveMessageConfig that = (SensitiveMessageConfig) o;
			if (messageType != that.getMessageType())
			{
				return false;
			}
			// A null filter equals only another null filter; otherwise the filter's own Equals
			// decides.
			return !(stringMatchForMessageFilter != null ? !stringMatchForMessageFilter.Equals(that.getStringMatchForMessageFilter()) : that.getStringMatchForMessageFilter() != null);
		}

		public override int GetHashCode()
		{
			int result = messageType.GetHashCode();
			// A null filter adds 0, so the hash is then 31 times the type's hash, which stays
			// consistent with Equals.
			result = 31 * result + (stringMatchForMessageFilter != null ? stringMatchForMessageFilter.GetHashCode() : 0);
			return result;
		}
	}
}
