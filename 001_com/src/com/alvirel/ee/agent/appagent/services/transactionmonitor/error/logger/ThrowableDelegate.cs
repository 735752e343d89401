/*
 * Builds the text forms of an exception and its cause chain for an error object: display name,
 * summaries, unique key, event detail key, message chain and full stack trace. It works on a
 * LightweightThrowable made from the exception. An ErrorKey built from the type names of the
 * exception and each InnerException groups equal errors. Class names come from the owning
 * ThrowableErrorObject, so setThrowableErrorObject must run before any getter that builds names.
 * Each derived string is built on first request and kept in a volatile field, but getEventDetail
 * is rebuilt on every call because it consults a request counter.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using System;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	public class ThrowableDelegate
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.error.ThrowableDelegate");
		private const string SEPARATOR = " : ";
		private const string KEY_SEPARATOR = ":";
		private const string LIMIT_REACHED_MESSAGE = "Error capture limit has been reached, this stack trace is truncated.";

		/// <summary>
		/// Maximum length of the event detail text, applied after the limit message is appended.
		/// </summary>
		private const int CONTOLLER_LIMIT = 8000;

		private readonly LightweightThrowable lightweightThrowable;
		private readonly string context;
		private readonly ErrorKey errorKey;
		private readonly string fullyQualifiedClassName;
		/// <summary>
		/// Lazily filled caches: null means not yet built, and later calls return the stored
		/// string.
		/// </summary>
		private volatile string displayName;
		private volatile string summary;
		private volatile string summaryForADD;
		private volatile string eventSummary;
		private volatile string uniqueKeyString;
		private volatile string stackTraceChain;
		private volatile string keyForEventDetail;
		/// <summary>
		/// The owning error object, which supplies simple and fully qualified class names. It stays
		/// null until setThrowableErrorObject is called.
		/// </summary>
		private volatile ThrowableErrorObject throwableErrorObject;

		/// <summary>
		/// Builds the error key from the raw exception chain before that chain is wrapped.
		/// </summary>
		public ThrowableDelegate(Exception t, string context, string fullyQualifiedClassName) : this(t, context, makeErrorKey(t), fullyQualifiedClassName)
		{
		}

		public ThrowableDelegate(Exception t, string context, ErrorKey errorKey, string fullyQualifiedClassName) : this(new LightweightThrowable(t), context, errorKey, fullyQualifiedClassName)
		{
		}

		public ThrowableDelegate(LightweightThrowable lwt, string context, ErrorKey errorKey, string fullyQualifiedClassName)
		{
			this.lightweightThrowable = lwt;
			this.context = context;
			this.errorKey = errorKey;
			this.fullyQualifiedClassName = fullyQualifiedClassName;
		}

		private string getDisplayName(LightweightThrowable t)
		{
			if (displayName != null)
			{
				return displayName;
			}
			// Uses simple class names: for A caused by B caused by C the display name is "A : B :
			// C".
			StringBuilder name = new StringBuilder(throwableErrorObject.getThrowableSimpleClassName(t));
			constructName(t.getCause(), name);
			displayName = name.ToString();
			return displayName;
		}

		private StringBuilder constructName(LightweightThrowable cause, StringBuilder sb)
		{
			if (cause != null)
			{
				sb.Append(SEPARATOR).Append(throwableErrorObject.getThrowableSimpleClassName(cause));
				constructName(cause.getCause(), sb);
			}
			return sb;
		}

		private string getSummary(LightweightThrowable t, string context)
		{
			if (summary != null)
			{
				return summary;
			}
			// Joins the fully qualified chain with " caused by ", then appends the separator and
			// the context text when context is non-null, for example "ns.A caused by ns.B :
			// Context message: ctx".
			StringBuilder sb = new StringBuilder(throwableErrorObject.getThrowableFullyQualifiedClassName(t));
			sb = constructADDSummary(t.getCause(), sb);
			if (context != null)
			{
				sb.Append(SEPARATOR).Append(" Context message: ").Append(context);
			}
			summary = sb.ToString();
			return summary;
		}

		private string getADDSummary(LightweightThrowable t)
		{
			if (summaryForADD != null)
			{
				return summaryForADD;
			}
			// The same chain as getSummary but without the context part, cached in its own field.
			string summary = constructADDSummary(t.getCause(), new StringBuilder(throwableErrorObject.getThrowableFullyQualifiedClassName(t))).ToString();
			summaryForADD = summary;
			return summaryForADD;
		}

		private StringBuilder constructADDSummary(LightweightThrowable cause, StringBuilder sb)
		{
			if (cause != null)
			{
				sb.Append(" caused by ").Append(throwableErrorObject.getThrowableFullyQualifiedClassName(cause));
				constructADDSummary(cause.getCause(), sb);
			}
			return sb;
		}

		private string getUniqueKeyString(LightweightThrowable t)
		{
			if (uniqueKeyString != null)
			{
				return uniqueKeyString;
			}
			StringBuilder uniqueKey = new StringBuilder();
			// Writes fully qualified names each followed by a colon, outermost first, for example
			// "ns.A:ns.B:".
			constructThrowableKey(t, uniqueKey);

			// this is just for safety.. we shouldn't see keys that are bigger than this.
			if (uniqueKey.Length > 760)
			{
				// Caps the key at 760, so two very long chains that share their first 760
				// characters give the same key.
				StringOperations.setLength(uniqueKey, 760);
			}
			uniqueKeyString = uniqueKey.ToString();
			return uniqueKeyString;
		}

		private static ErrorKey makeErrorKey(Exception t)
		{
			ThrowableErrorKey errorKey = new ThrowableErrorKey();
			// Records the runtime type name of the exception and then of each InnerException,
			// outermost first. A null exception gives a key with no causes.
			constructErrorKey(t, errorKey);
			return errorKey;
		}

		private static ErrorKey constructErrorKey(Exception cause, ThrowableErrorKey errorKey)
		{
			if (cause != null)
			{
				errorKey.addCause(cause);
				constructErrorKey(cause.InnerException, errorKey);
			}
			return errorKey;
		}

		private StringBuilder constructThrowableKey(LightweightThrowable cause, StringBuilder sb)
		{
			if (cause != null)
			{
				sb.Append(throwableErrorObject.getThrowableFullyQualifiedClassName(cause)).Append(KEY_SEPARATOR);
				constructThrowableKey(cause.getCause(), sb);
			}
			return sb;
		}

		public virtual string getEventDetail(long id)
		{

			//fail fast to outer limit
			bool capReached = false;
			// The counter is keyed by the error object's id. When it refuses, the trace is still
			// generated but with capReached set, and the limit message is appended.
			IRequestCounter throwableRequestCounter = getThrowableRequestCounter();
			if (!throwableRequestCounter.canStartThenIncrement(id))
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Error stack trace capture limit reached, returning standard message");
				}
				capReached = true;
			}

			StringBuilder sb = new StringBuilder(1024);
			StackTraceGenerator.getInstance().fillInStackTrace(sb, lightweightThrowable, lightweightThrowable.getTrace(), capReached);

			// append limit reached message
			if (capReached)
			{
				// Appended before the trim, so the limit message counts toward CONTOLLER_LIMIT.
				sb.Append('\n').Append(LIMIT_REACHED_MESSAGE);
			}

			// force a smaller limit to fit into controller schema
			StringOperations.trimString(sb, CONTOLLER_LIMIT);
			return sb.ToString();
		}

		/// <summary>
		/// Virtual so a subclass can supply another counter; by default it uses
		/// RequestCounter.getThrowableRequestCounter.
		/// </summary>
		protected internal virtual IRequestCounter getThrowableRequestCounter()
		{
			return RequestCounter.getThrowableRequestCounter();
		}

		private string getStackTraceChain(LightweightThrowable t)
		{
			if (stackTraceChain != null)
			{
				return stackTraceChain;
			}
			StringBuilder stackTraceMessages = new StringBuilder(1024);
			// Produces the outer message, then for each cause the "__AD_CMSG__" marker and that
			// cause's ToString, for example "msgA__AD_CMSG__<B text>__AD_CMSG__<C text>".
			appendThrowableMessagesForEachCause(t, stackTraceMessages);
			stackTraceChain = stackTraceMessages.ToString();
			return stackTraceChain;
		}

		private StringBuilder appendThrowableMessagesForEachCause(LightweightThrowable cause, StringBuilder sb)
		{
			if (cause != null)
			{
				sb.Append(cause.getMessage());
				appendCausedByMessages(cause.getCause(), sb);
			}
			return sb;
		}

		private StringBuilder appendCausedByMessages(LightweightThrowable cause, StringBuilder sb)
		{
			if (cause != null)
			{
				sb.Append("__AD_CMSG__");
				sb.Append(cause.ToString());
				appendCausedByMessages(cause.getCause(), sb);
			}
			return sb;
		}

		private string getEventDetailKey(LightweightThrowable t)
		{
			if (keyForEventDetail != null)
			{
				return keyForEventDetail;
			}
			// Recurses before appending, so names come innermost first with simple names: A caused
			// by B gives "B:A:", the reverse of the unique key's order.
			string key = constructEventDetailKey(t, new StringBuilder(128)).ToString();
			keyForEventDetail = key;
			return keyForEventDetail;
		}

		private StringBuilder constructEventDetailKey(LightweightThrowable cause, StringBuilder sb)
		{
			if (cause != null)
			{
				constructEventDetailKey(cause.getCause(), sb);
				sb.Append(throwableErrorObject.getThrowableSimpleClassName(cause)).Append(KEY_SEPARATOR);
			}
			return sb;
		}

		public virtual string getKeyForEventDetail()
		{
			return getEventDetailKey(lightweightThrowable);
		}

		private string getEventSummary(LightweightThrowable t)
		{
			if (eventSummary != null)
			{
				return eventSummary;
			}
			StringBuilder sb = new StringBuilder();
			// Adds the context only when it is non-empty, then the simple class name, then ":
			// message" when a message exists. This gives "ctx : A: boom", or just "A" with no
			// context and no message.
			if (StringOperations.isNotEmpty(context))
			{
				sb.Append(context).Append(SEPARATOR);
			}
			string exceptionName = throwableErrorObject.getThrowableSimpleClassName(t);
			sb.Append(exceptionName);
			string message = t.getMessage();
			if (message != null)
			{
				sb.Append(": ").Append(message);
			}
			eventSummary = sb.ToString();
			return eventSummary;
		}

		public virtual string getFullyQualifiedClassName()
		{
			return fullyQualifiedClassName;
		}

		public virtual string getDisplayName()
		{
			return getDisplayName(lightweightThrowable);
		}

		public virtual string getContext()
		{
			return context;
		}

		public virtual string getSummary()
		{
			return getSummary(lightweightThrowable, context);
		}

		public virtual string getSummaryForADD()
		{
			return getADDSummary(lightweightThrowable);
		}

		public virtual string getUniqueKeyString()
		{
			return getUniqueKeyString(lightweightThrowable);
		}

		public virtual ErrorKey getErrorKey()
		{
			return errorKey;
		}

		public virtual string getStackTraceChain()
		{
			return getStackTraceChain(lightweightThrowable);
		}

		public virtual LightweightThrowable getLightweightThrowable()
		{
			return lightweightThrowable;
		}

		public virtual string getEventSummary()
		{
			return getEventSummary(lightweightThrowable);
		}

		/// <summary>
		/// Must be called before the name-building getters, which dereference this field.
		/// </summary>
		public virtual void setThrowableErrorObject(ThrowableErrorObject throwableErrorObject)
		{
			this.throwableErrorObject = throwableErrorObject;
		}
	}
}
