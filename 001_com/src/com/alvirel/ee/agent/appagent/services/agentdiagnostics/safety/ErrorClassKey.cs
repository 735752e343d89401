/*
 * Identifies an error by a logger context and a throwable class name, with value equality over
 * both fields so it can serve as a map key. The recycle flag, set through setCanRecycle, decides
 * whether release() clears both fields, and getAddName joins them into a readable label.
 */
using System;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	public class ErrorClassKey : AError, IADDName
	{
		private string loggerContext;
		private string throwableClassName;
		private bool canRecycleError = false;

		private ErrorClassKey()
		{
		}

		public ErrorClassKey(string loggerContext, string throwableClassName)
		{
			this.loggerContext = loggerContext;
			this.throwableClassName = throwableClassName;
		}

		public virtual string getLoggerContext()
		{
			return this.loggerContext;
		}

		
/// <summary>
/// Does nothing unless setCanRecycle(true) was called earlier.
/// </summary>
public sealed override void release()
		{
			if (canRecycleError)
			{
				recycle();
			}
		}

		private void recycle()
		{
			this.loggerContext = null;
			this.throwableClassName = null;
		}

		
public sealed override void setCanRecycle(bool canRecycle)
		{
			this.canRecycleError = canRecycle;
		}

		
public sealed override bool canRecycle()
		{
			return canRecycleError;
		}

		
/// <summary>
/// Two keys are equal when both fields match, two nulls counting as a match; the recycle flag is
/// ignored, so it never affects lookups.
/// </summary>
public override bool Equals(object o)
		{
			if ((object)this == o)
			{
				return true;
			}
			if (!(o is ErrorClassKey))
			{
				return false;
			}

			var that = (ErrorClassKey) o;

			if (loggerContext != null)
			{
				if (!loggerContext.Equals(that.loggerContext))
				{
					return false;
				}
			}
			else
			{
				if (that.loggerContext != null)
				{
					return false;
				}
			}
			if (throwableClassName != null)
			{
				if (!throwableClassName.Equals(that.throwableClassName))
				{
					return false;
				}
			}
			else
			{
				if (that.throwableClassName != null)
				{
					return false;
				}
			}

			return true;
		}

		
public override int GetHashCode()
		{
			int result = loggerContext != null ? loggerContext.GetHashCode() : 0;
			// Example: a context hash of 7 and a class hash of 3 give 31*7+3 = 220; a null field
			// counts as 0, consistent with Equals.
			result = 31 * result + (throwableClassName != null ? throwableClassName.GetHashCode() : 0);
			return result;
		}

		
public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append("ErrorClassKey");
			sb.Append("{loggerContext='").Append(loggerContext).Append('\'');
			sb.Append(", throwableClassName=").Append(throwableClassName);
			sb.Append(", canRecycle=").Append(canRecycleError);
			sb.Append('}');
			return sb.ToString();
		}

		
public virtual string getAddName()
		{
			// Add names must be human readable, ensure no special character (including commas) are used when generating this
			var sb = new StringBuilder();
			// A null field is appended as empty text, so a missing context yields " - " followed
			// by the class name.
			sb.Append(loggerContext);
			sb.Append(" - ");
			sb.Append(throwableClassName);
			return sb.ToString();
		}
	}
}
