/*
 * Debug event for one agent log entry. The message text is the event object, the event type also
 * serves as the log level, and an optional exception is kept as rendered stack trace text.
 */
namespace com.alvirel.ee.agent.debug.nonboot.events
{
	using AgentDebugEventBase = com.alvirel.ee.agent.debug.events.AgentDebugEventBase;
	using ExceptionOperations = com.alvirel.ee.util.exceptionop.ExceptionOperations;

	/// <summary>
	/// Event that holds an agent log.
	/// </summary>
	public class AgentDebugLogEvent : AgentDebugEventBase
	{
		private const long serialVersionUID = -861007505884453351L;

		private readonly string exception;

		/// <summary>
		/// A null message becomes the string "null", so getMessage never returns null for events
		/// built here. The exception is turned into text right away, so only that text is kept, not
		/// the exception object.
		/// </summary>
		public AgentDebugLogEvent(string type, object message, System.Exception t) : base(type, (message==null?"null":message.ToString()))
		{
			if (t != null)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				ExceptionOperations.printStackTrace(t, sb);
				this.exception = sb.ToString();
			}
			else
			{
				this.exception = null;
			}
		}

		public virtual string getException()
		{
			return exception;
		}

		public virtual string getMessage()
		{
			return (string) getEventObject();
		}

		public virtual string getLogLevel()
		{
			return getEventType();
		}

	}
}
