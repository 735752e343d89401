using System;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.util.exception;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error
{
	/// <summary>
	/// A lightweight, mostly immutable, snapshot of a Throwable object. This class captures
	/// the following aspects of a Throwable:<br>
	/// 
	/// <ul>
	/// <li>Fully qualified classname</li>
	/// <li>Truncated stack trace</li>
	/// <li>Nested causes</li>
	/// </ul>
	/// 
	/// The main purpose of this class is to enable a Throwable to be serialized into MetricData objects
	/// and passed to the Controller via the agent reporting mechanism
	/// </summary>
	public class LightweightThrowable
	{
		private const string NOT_THROWABLE_FULLY_QUALIFIED_NAME = "no.stack.trace.available.NotAThrowable";
		private const string NOT_THROWABLE_SIMPLE_NAME = "NotAThrowable";

		private readonly string fullyQualifiedName;

		/// <summary>
		/// a Java style simple classname for display purposes in either Java or .NET
		/// e.g. System.ArgumentException => ArgumentException, java.lang.NullPointerException => NullPointerException
		/// </summary>
		private readonly string simpleName;
		private readonly LightweightThrowable cause;
		private readonly StackTraceElement[] trace;
		private readonly string throwableToString;

		/// <summary>
		/// exception message with Java-style simpleName: exceptionMessage or simpleName: Unknown exception message
		/// </summary>
		private readonly string message;

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.error.LightweightThrowable");

		/// <summary>
		/// The trace depth comes from the line limit in effect when the snapshot is taken, so later
		/// changes to the limit don't alter existing snapshots.
		/// </summary>
		public LightweightThrowable(Exception t) : this(t, StackTraceGenerator.getInstance().getStackTraceLineLimit())
		{
		}

		/// <param name="t"> a Throwable to be converted into a lightweight object </param>
		private LightweightThrowable(Exception t, int stackDepth) : base()
		{
			// For a NoStackTraceThrowable, placeholder names are used instead of its real type.
			if (t is NoStackTraceThrowable) {
				//Error Object is not a Throwable - no stack trace available
				fullyQualifiedName = NOT_THROWABLE_FULLY_QUALIFIED_NAME;
				simpleName = NOT_THROWABLE_SIMPLE_NAME;
			} else {
				//get the fully qualified class name with .NET specific reflection mechanism
				fullyQualifiedName = ReflectionUtilityCommon.getName(t.GetType());

				//a Java-style simple name
				simpleName = ReflectionUtilityCommon.getClassSimpleName(t.GetType());
			}

			Exception cause = t.InnerException;
			// Each inner exception is captured recursively with the same depth limit, so the cause
			// chain is kept whole.
			this.cause = (cause == null) ? null : new LightweightThrowable(cause, stackDepth); // recurse
			this.trace = constructTrace(t, stackDepth);
			// ToString and the message are captured once at construction, so the snapshot doesn't
			// change if the exception changes later.
			this.throwableToString = t.ToString();
			this.message = ExceptionUtil.getExceptionMessage(simpleName, t);
		}

		/// <summary>
		/// Fully qualified name of the Throwable passed to the constructor. If the Throwable was a NoStackTraceThrowable instance, it was created programmatically for
		/// the sole purpose of reporting an error event. In this case, this method returns "no.stack.trace.available.NotAThrowable".
		/// </summary>
		/// <returns> a qualified class name
		///  </returns>
		public virtual string getFullyQualifiedName()
		{
			return fullyQualifiedName;
		}

		/// <returns> the cause of this LightweightThrowable </returns>
		public virtual LightweightThrowable getCause()
		{
			return cause;
		}

		/// <returns> an array of stack trace elements, possibly truncated based on configured values </returns>
		public virtual StackTraceElement[] getTrace()
		{
			return trace;
		}

		/// <returns> the exception message </returns>
		public virtual string getMessage() //Returns Java-style result: exceptionMessage or simpleName: Unknown exception message
		{
			return message;
		}

		public virtual string getSimpleName()
		{
			return simpleName;
		}

		public override string ToString()
		{
			return throwableToString;
		}

		private StackTraceElement[] constructTrace(Exception t, int stackDepth)
		{
			try
			{
				// If the stack cannot be read, an empty trace is returned instead of failing the
				// whole snapshot. Callers therefore see zero frames, never null.
				return ThreadUtil.getStackTraceOptimized(t, stackDepth, logger);
			}
			catch (Exception)
			{
				logger.Error($"Error getting stack trace  for {fullyQualifiedName}");
				return new StackTraceElement[0];
			}
		}

		/// <summary>
		/// Message text is compared only through throwableToString. Two snapshots are equal only if
		/// type, string form, frames and the entire cause chain all match.
		/// </summary>
		public  override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}

			LightweightThrowable that = (LightweightThrowable) o;

			if (cause != null ? !cause.Equals(that.cause) : that.cause != null)
			{
				return false;
			}
			if (!fullyQualifiedName.Equals(that.fullyQualifiedName))
			{
				return false;
			}
			if (!throwableToString.Equals(that.throwableToString))
			{
				return false;
			}
			if (!CollectionHelper.arrayEquals(trace, that.trace))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// This uses the same fields as Equals, except the message, which is already part of
		/// throwableToString.
		/// </summary>
		public  override int GetHashCode()
		{
			int result = fullyQualifiedName.GetHashCode();
			result = 31 * result + (cause != null ? cause.GetHashCode() : 0);
			result = 31 * result + CollectionHelper.getJavaAlgorithmArrayHashCode(trace);
			result = 31 * result + throwableToString.GetHashCode();
			return result;
		}
	}
}
