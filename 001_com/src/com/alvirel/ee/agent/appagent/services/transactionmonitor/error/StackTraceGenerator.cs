using System;
using System.Text;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error
{
	/// <summary>
	/// Renders LightweightThrowable snapshots as Java-style stack trace text, capped at a
	/// configurable number of lines per trace.
	/// </summary>
	public class StackTraceGenerator
	{
		private const int DEFAULT_DETAIL_LINES_LIMIT = 200;
		private const int MIN_DETAIL_LINES_LIMIT = 200;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.error.StackTraceGenerator");
		private static readonly StackTraceGenerator instance = new StackTraceGenerator();
		public const char NEW_LINE = '\n';

		private volatile int stackTraceLineLimit = DEFAULT_DETAIL_LINES_LIMIT;

		private StackTraceGenerator() : base()
		{
		}

		public static StackTraceGenerator getInstance()
		{
			return instance;
		}

		public virtual void setStackTraceLineLimit(int value)
		{
			StackTraceGenerator this_ = this;
			// Values below the minimum are raised to it. For example, 50 becomes 200, and the log
			// line says why.
			int value_ = value >= MIN_DETAIL_LINES_LIMIT ? value : MIN_DETAIL_LINES_LIMIT;
			this_.stackTraceLineLimit = value_;
			StringBuilder msg = new StringBuilder();
			msg.Append("Stack trace line limit set to: ");
			msg.Append(stackTraceLineLimit);
			if (value < MIN_DETAIL_LINES_LIMIT)
			{
				msg.Append(" (").Append("stack-trace-line-limit").Append(" property is set to ").Append(value).Append(", but minimum value is ").Append(MIN_DETAIL_LINES_LIMIT).Append(".)");
			}
			logger.Info(msg.ToString());
		}

		public virtual int getStackTraceLineLimit()
		{
			return stackTraceLineLimit;
		}

		public virtual StringBuilder getExceptionString(Exception t)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(t);
			appendCauseMessage(t.InnerException, sb);
			return sb;
		}

		private void appendCauseMessage(Exception t, StringBuilder sb)
		{
			if (t != null)
			{
				sb.Append(" caused by ");
				sb.Append(t);
				appendCauseMessage(t.InnerException, sb);
			}
		}

		/// <summary>
		/// Fill in stack trace
		/// </summary>
		/// <param name="sb"> string builder to the fill stack trace into </param>
		/// <param name="t"> trowable </param>
		/// <param name="trace"> stack trace </param>
		/// <param name="truncated"> stack trace truncated </param>
		public virtual void fillInStackTrace(StringBuilder sb, LightweightThrowable t, StackTraceElement[] trace, bool truncated)
		{
			// A truncated trace prints at most 2 frames, and the cause sections are cut to the
			// same length.
			int max = truncated ? 2 : trace.Length;
			sb.Append(t.getFullyQualifiedName()).Append(NEW_LINE);

			try
			{
				sb.Append(t.getMessage()).Append(NEW_LINE);
			}
			catch (Exception)
			{
				// This path appends no newline, so the first frame follows the fallback text on
				// the same line.
				sb.Append("Failed to get error message");
			}

			// Need to truncate stack traces since constructor clips the stack trace
			// when it exceeds max line but does not support nested causes
			if (trace.Length < max)
			{
				max = trace.Length;
			}
			LightweightThrowable cause = null;
			int linesSeen = 0;

			for (int i = 0; i < max; i++)
			{
				sb.Append('\t').Append("at ");

				appendTraceElement(trace[i], sb);
				// The counter is compared before it is incremented, so stackTraceLineLimit + 1
				// frames are printed before the truncation note.
				if (linesSeen++ >= stackTraceLineLimit)
				{
					appendStackLinesLimitReached(sb, max - 1);
					break;
				}
			}
			cause = t.getCause();
			if (cause != null)
			{
				printStackTraceAsCause(sb, trace, cause, max, truncated);
			}
		}

		/// <summary>
		/// Print cause stack trace
		/// </summary>
		/// <param name="sb"> string builder to the fill stack trace into </param>
		/// <param name="causedTrace"> caused stack trace </param>
		/// <param name="me"> the cause of this throwable </param>
		/// <param name="traceLength"> trace length </param>
		/// <param name="truncated"> true if trace is truncated </param>
		private void printStackTraceAsCause(StringBuilder sb, StackTraceElement[] causedTrace, LightweightThrowable me, int traceLength, bool truncated)
		{
			StackTraceElement[] trace = me.getTrace();

			// Compute number of frames in common between this and caused
			int m = trace.Length - 1;
			int n = causedTrace.Length - 1;

			while (m >= 0 && n >= 0 && trace[m].Equals(causedTrace[n]))
			{
				m--;
				n--;
			}
			// For example, cause 10 frames and enclosing 12 frames with the last 4 equal gives m =
			// 5, so 6 frames are printed and "... 4 more".
			int framesInCommon = trace.Length - 1 - m;

			sb.Append("Caused by: ").Append(me).Append(NEW_LINE);

			// Need to truncate stack traces since constructor clips the stack trace
			// when it exceeds max line but does not support nested causes
			if (truncated && m > traceLength)
			{
				m = traceLength - 1;
			}

			LightweightThrowable cause = null;
			int linesSeen = 0;
			for (int i = 0; i <= m; i++)
			{
				sb.Append('\t').Append("at ");
				appendTraceElement(trace[i], sb);
				if (linesSeen++ >= stackTraceLineLimit)
				{
					appendStackLinesLimitReached(sb, m - 1);
					break;
				}
			}
			if (framesInCommon != 0)
			{
				sb.Append("\t... ").Append(framesInCommon).Append(" more").Append(NEW_LINE);
			}
			cause = me.getCause();
			if (cause != null)
			{
				// The next level is compared against this cause's full trace, not the outermost
				// one.
				printStackTraceAsCause(sb, trace, cause, traceLength, truncated);
			}
		}

		private void appendStackLinesLimitReached(StringBuilder sb, int remaining)
		{
			sb.Append(remaining).Append(" more lines truncated. ").Append("stack-trace-line-limit (").Append(stackTraceLineLimit).Append(") reached.").Append(NEW_LINE);
		}

		private StringBuilder appendTraceElement(StackTraceElement te, StringBuilder sb)
		{
			string file = te.getFileName();
			int lineNumber = te.getLineNumber();

			// The frame suffix is, in order: "(Native Method)", then "(file:line)" when the line
			// is not negative, then "(file)", and finally "(Unknown Source)".
			sb.Append(te.getClassName()).Append('.').Append(te.getMethodName()).Append(te.isNativeMethod() ? "(Native Method)" : (file != null && lineNumber >= 0) ? "(" + file + ":" + lineNumber.ToString() + ")" : (file != null) ? "(" + file + ")" : "(Unknown Source)").Append(NEW_LINE);
			return sb;
		}
	}
}
