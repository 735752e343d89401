/*
 * Error object for a caught exception. It wraps a ThrowableDelegate, gives it a back-reference to
 * itself, and forwards display name, summaries, keys and event detail to it. The delegate calls
 * back into getThrowableFullyQualifiedClassName and getThrowableSimpleClassName, so overriding
 * those changes every name-based string it builds. Equality and hashing follow the wrapped
 * LightweightThrowable, while grouping of similar errors uses the delegate's ErrorKey. It also
 * carries a linked StackTraceErrorObject and a stack trace processing limit flag, both set from
 * outside.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	public class ThrowableErrorObject : AErrorObject, IThrowableErrorObject, IErrorObject
	{
		private readonly ThrowableDelegate throwableDelegate;

		private volatile StackTraceErrorObject stackTraceErrorObject;

		/// <summary>
		/// The fully qualified name later used by matchName is taken from the exception's runtime
		/// type.
		/// </summary>
		public ThrowableErrorObject(Exception t, string context) : this(new ThrowableDelegate(t,context, ReflectionUtilityCommon.getName(t.GetType())))
		{
			throwableDelegate.setThrowableErrorObject(this);
		}

		protected internal ThrowableErrorObject(Exception t, string context, ErrorKey errorKey, string fullyQualifiedClassName) : this(new ThrowableDelegate(t, context, errorKey, fullyQualifiedClassName))
		{
			throwableDelegate.setThrowableErrorObject(this);
		}

		/// <summary>
		/// The other constructors chain through this one, so the delegate has its back-reference as
		/// soon as construction ends.
		/// </summary>
		protected internal ThrowableErrorObject(ThrowableDelegate throwableDelegate) : base(throwableDelegate)
		{
			this.throwableDelegate = throwableDelegate;
			this.throwableDelegate.setThrowableErrorObject(this);
		}

		public virtual string getThrowableFullyQualifiedClassName(LightweightThrowable t)
		{
			return t.getFullyQualifiedName();
		}

		public virtual string getThrowableSimpleClassName(LightweightThrowable t)
		{
			return t.getSimpleName();
		}

		public virtual StackTraceErrorObject getStackTraceErrorObject()
		{
			return stackTraceErrorObject;
		}

		public virtual void setStackTraceErrorObject(StackTraceErrorObject stackTraceErrorObject)
		{
			this.stackTraceErrorObject = stackTraceErrorObject;
		}

		public override ErrorType? getType()
		{
			return ErrorType.THROWABLE;
		}

		public sealed override string getDisplayName()
		{
			return throwableDelegate.getDisplayName();
		}

		/// <summary>
		/// Exact, case-sensitive comparison against the name given at construction, not against the
		/// cause chain.
		/// </summary>
		public sealed override bool matchName(string name)
		{
			return throwableDelegate.getFullyQualifiedClassName().Equals(name);
		}

		public sealed override string getSummary()
		{
			return throwableDelegate.getSummary();
		}

		public override string getSummaryForADD()
		{
			return throwableDelegate.getSummaryForADD();
		}

		public sealed override string getEventSummary()
		{
			return throwableDelegate.getEventSummary();
		}

		public sealed override string getUniqueKeyString()
		{
			return throwableDelegate.getUniqueKeyString();
		}

		public sealed override ErrorKey getErrorKey()
		{
			return throwableDelegate.getErrorKey();
		}

		public string getMessagesForStackTrace()
		{
			return throwableDelegate.getStackTraceChain();
		}

		public override string getEventDetail()
		{
			// getId from the base class keys the delegate's request counter, which decides whether
			// the limit message is appended.
			return throwableDelegate.getEventDetail(getId());
		}

		protected internal virtual IRequestCounter getThrowableRequestCounter()
		{
			return RequestCounter.getThrowableRequestCounter();
		}

		public sealed override string getKeyForEventDetail()
		{
			return throwableDelegate.getKeyForEventDetail();
		}

		public sealed override int GetHashCode()
		{
			// Hash and equality go through the wrapped LightweightThrowable, not the ErrorKey. Two
			// errors with equal keys can therefore still be unequal objects.
			return throwableDelegate.getLightweightThrowable().GetHashCode();
		}

		public sealed override bool Equals(object o)
		{
			// Any object that is not a ThrowableErrorObject, including null, is unequal.
			if (o is ThrowableErrorObject)
			{
				LightweightThrowable otherWrappedThrowable = ((ThrowableErrorObject)o).throwableDelegate.getLightweightThrowable();
				return throwableDelegate.getLightweightThrowable().Equals(otherWrappedThrowable);
			}
			return false;
		}

		public LightweightThrowable getThrowable()
		{
			return throwableDelegate.getLightweightThrowable();
		}

		public virtual string getFullyQualifiedClassName()
		{
			return throwableDelegate.getFullyQualifiedClassName();
		}

		/// <summary>
		/// Volatile, so a value set on one thread is seen by other threads reading
		/// isStackTraceProcessLimitReached.
		/// </summary>
		private volatile bool stackTraceProcessLimitReached;

		public virtual bool isStackTraceProcessLimitReached()
		{
			return stackTraceProcessLimitReached;
		}

		public virtual void setStackTraceProcessLimitReached(bool isStackTraceProcessLimitReached)
		{
			this.stackTraceProcessLimitReached = isStackTraceProcessLimitReached;
		}
	}

}
