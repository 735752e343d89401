/*
 * Represents an error raised from a logged message. The caller supplies the key, and the message
 * becomes the name. The log context and error number feed the event-detail key and the summary.
 * Summary text is built once and cached, and matchesAtLeastOnePattern tests the message against a
 * set of string matches.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using System;
	using System.Text;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
	using ErrorConfiguration = com.alvirel.ee.controller.api.dto.ErrorConfiguration;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using AgentSet = com.alvirel.ee.util.csspecific.collections.AgentSet<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch>;
	using MemoryText = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty;

	public class LoggerMessageErrorObject : StringError
	{
		public static readonly string LOGGER_MESSAGE_PREFIX = MemoryText.j(null, 15, 2, 1277670925);
		private int errorNumber;

		public LoggerMessageErrorObject(string context, string message, string errorKey, int errorNumber) : base(message)
		{
			this.key = errorKey;
			this.name = message;
			this.logContext = context;
			this.errorNumber = errorNumber;
		}

		public override Nullable<ErrorType> getType()
		{
			return ErrorType.LOGGER_MESSAGE;
		}

		public virtual string getLogContext()
		{
			return logContext;
		}

		public override string getKeyForEventDetail()
		{
			// Joins the error number, a fixed text and the log context; for example, number 3 with
			// context "Orders" gives "3", then that text, then "Orders".
			return new StringBuilder().Append(errorNumber).Append(ErrorConfiguration.j(0, 847564341, typeof(com.ralbevel.ee.dto.pb.InfoPointGathererConfigs), 'G')).Append(logContext).ToString();
		}

		public override string getSummary()
		{
			if (summary == null)
			{
				// Puts the context first, then SEPARATOR, then the message; the initial capacity
				// of 128 only sizes the builder.
				summary = (new StringBuilder(128)).Append(logContext).Append(AErrorObject.SEPARATOR).Append(name).ToString();
			}
			return summary;
		}


		/// <param name="patternSet"> The pattern set the error must match against in order to classify as "of interest" for capture detour </param>
		/// <returns> <code>true</code> if this error matches one of the given patterns, <code>false</code> otherwise. </returns>
		public virtual bool matchesAtLeastOnePattern(AgentSet patternSet)
		{
			// Returns at the first match; an empty set gives false.
			foreach (StringMatch match in patternSet)
			{
				if (match.matchString(name))
				{
					return true;
				}
			}
			return false;
		}
	}
}
