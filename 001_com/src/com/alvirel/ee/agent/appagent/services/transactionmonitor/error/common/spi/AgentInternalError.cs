/*
 * Represents an agent-internal error identified by a message string, which is also the cause that
 * AErrorObject compares, so two instances with equal messages are equal. The constructor derives a
 * display name by prefixing "Agent Internal: " and builds a private key that compares by message
 * and exact type. Summaries and event keys return the display name, while the unique key and event
 * detail return the raw message. A null message is rejected by the base constructor before any
 * field here is set.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi
{
	/// <summary>
	/// Various types of exceptions that can be thrown by the agent.
	/// </summary>
	public class AgentInternalError : AErrorObject
	{
		public static readonly AgentInternalError REFLECTION_UTIL_ERROR = new AgentInternalError("com.alvirel.ReflectionError");

		public const string AGENT_INTERNAL_ERROR_MESSAGE_PREFIX = "com.alvirel.ReflectionError";
		private string message;
		private string displayName;
		private ErrorKey errorKey;

		public AgentInternalError(string msg) : base(msg)
		{

			this.message = msg;
			this.displayName = "Agent Internal: " + message;
			errorKey = new AgentInteralErrorKey(msg);
		}

		public override ErrorType? getType()
		{
			return ErrorType.AGENT_INTERNAL_ERROR;
		}

		public override bool matchName(string name)
		{
			// The comparison is an exact, case-sensitive match against the raw message, not the
			// display name; a null name gives false.
			return message.Equals(name);
		}

		public override string getDisplayName()
		{
			return displayName;
		}

		public override string getSummary()
		{
			return displayName;
		}

		public override ErrorKey getErrorKey()
		{
			return errorKey;
		}

		public override string getUniqueKeyString()
		{
			return message;
		}

		public override string getEventSummary()
		{
			return displayName;
		}

		public override string getKeyForEventDetail()
		{
			return displayName;
		}

		public override string getEventDetail()
		{
			return message;
		}

		private class AgentInteralErrorKey : ErrorKey
		{
			private string message;

			public AgentInteralErrorKey(string message)
			{
				this.message = message;
			}

			public override int GetHashCode()
			{
				return message.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				if (this == obj)
				{
					return true;
				}
				if (obj == null || this.GetType() != obj.GetType())
				{
					return false;
				}
				return message.Equals(((AgentInternalError.AgentInteralErrorKey)obj).message);
			}
		}
	}
}
