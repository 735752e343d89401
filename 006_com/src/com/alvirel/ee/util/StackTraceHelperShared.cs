using System.Text;
using AlviRel.Utils;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.util
{
    public class StackTraceHelperShared
	{
		public const char NEW_LINE = '\n';
		public const char SPACE = ' ';
		public const char TAB = '\t';

		/// <summary>
		/// The name joins the class names of the throwable and its causes with ':', e.g. "A:B". The
		/// value holds the full trace text, with frames and "Caused by:" sections.
		/// </summary>
		public static NameValuePair getStackTraceNameValuePair(ADThrowable[] adThrowables)
		{
			//If there are no throwables, a placeholder NameValuePair with "Error" as name and value is returned.
			NameValuePair stackTraceNameValuePair = new NameValuePair("Error", "Error");

			if(adThrowables != null && adThrowables.Length != 0)
			{
				System.Text.StringBuilder stackTraceDetails = new System.Text.StringBuilder();
				System.Text.StringBuilder stackTraceName = new System.Text.StringBuilder();
				// Element 0 is the outermost throwable and the causes follow from index 1. Its
				// full frame count is passed as the length, with truncation on.
				fillInStackTrace(stackTraceDetails, stackTraceName, adThrowables[0], adThrowables[0].getAdStackTraceElements(), adThrowables[0].getAdStackTraceElements().Length, true, adThrowables, 1);

				// Every class name is appended with a trailing colon, so the last one is dropped
				// to give "A:B" rather than "A:B:".
				if(stackTraceName.Length > 0 && stackTraceName[stackTraceName.Length-1] == ':')
				{
					StringOperations.setLength(stackTraceName, stackTraceName.Length-1);
				}

				stackTraceNameValuePair.setName(stackTraceName.ToString());
				stackTraceNameValuePair.setValue(stackTraceDetails.ToString());
			} 

			return stackTraceNameValuePair;
		}

		/// <summary>
		/// Caps the frames in each throwable's section. The check runs after the append, so up to
		/// 201 frames print before the notice.
		/// </summary>
		private static int STACK_TRACE_LINE_LIMIT = 200;

		/// <summary>
		/// Fills in the stacktrace and stackTraceName.
		/// </summary>
		/// <param name="stackTraceDetails"> StackTrace with new line and 1 tab in front </param>
		/// <param name="stackTraceName"> only one liner about type </param>
		/// <param name="adThrowable"> the adThrowable we are using to gather info from </param>
		/// <param name="adStackTraceElements"> the stackTrace elements </param>
		/// <param name="traceLength"> number of trace elements to print </param>
		/// <param name="truncated"> is the stacktrace truncated in length </param>
		/// <param name="causes"> list of causes </param>
		/// <param name="causesIndex"> the current index we are working on </param>
		public static void fillInStackTrace(System.Text.StringBuilder stackTraceDetails, System.Text.StringBuilder stackTraceName, ADThrowable adThrowable, ADStackTraceElement[] adStackTraceElements, int traceLength, bool truncated, ADThrowable[] causes, int causesIndex)
		{
			fillInStackTrace(stackTraceDetails, stackTraceName, adThrowable, adStackTraceElements, traceLength, truncated, causes, causesIndex, SPACE);
		}

		/// <summary>
		/// Fills in the stacktrace and stackTraceName
		/// </summary>
		/// <para>
		/// **  Considerations:
		///		- The javadoc of STACK-TRACE separator char is new lines and single tabs, so we maintain it,
		///		by default. However .Net uses indents to represent it, so we need to know which separator
		///		we are using, thats why we have 'SEPARATOR' param.
		/// </para>
		/// <param name="stackTraceDetails"> StackTrace with new line and 1 tab in front. The one associated with txns, SEPERATOR = NEW_LINE. </param>
		/// <param name="stackTraceName"> only one liner about type </param>
		/// <param name="adThrowable"> the adThrowable we are using to gather info from </param>
		/// <param name="adStackTraceElements"> the stackTrace elements </param>
		/// <param name="traceLength"> number of trace elements to print </param>
		/// <param name="truncated"> is the stacktrace truncated in length </param>
		/// <param name="causes"> list of causes </param>
		/// <param name="causesIndex"> the current index we are working on </param>
		/// <param name="SEPARATOR"> The type of separator used to delimit each new line </param>
		protected internal static void fillInStackTrace(System.Text.StringBuilder stackTraceDetails, System.Text.StringBuilder stackTraceName, ADThrowable adThrowable, ADStackTraceElement[] adStackTraceElements, int traceLength, bool truncated, ADThrowable[] causes, int causesIndex, char SEPARATOR)
		{ 
			// If getClassName throws, the runtime type name is used instead, and the name builder
			// gets no entry for this throwable.
			try
			{
				stackTraceDetails.Append(adThrowable.getClassName()).Append(":").Append(SEPARATOR);
				if(stackTraceName != null)
				{
					stackTraceName.Append(adThrowable.getClassName()).Append(":");
				}
			}
			catch(System.Exception)
			{
				stackTraceDetails.Append(ReflectionUtilityCommon.getName(adThrowable.GetType())).Append(SEPARATOR);
			}

			// Clamps traceLength so the loop never indexes past the available frames.
			if(adStackTraceElements.Length < traceLength)
			{
				traceLength = adStackTraceElements.Length;
			}

			int stackLineCounter = 0;
			for (int i = 0; i < traceLength; i++)
			{
				stackTraceDetails.Append("at ");
				appendTraceElement(adStackTraceElements[i], stackTraceDetails, SEPARATOR);

				// Post-increment makes the check fire on the 201st frame (counter 200). The
				// remaining count excludes printed frames, e.g. traceLength 250 at i 200 reports
				// 49.
				if (stackLineCounter++ >= STACK_TRACE_LINE_LIMIT)
				{
					appendStackLinesLimitReached(stackTraceDetails, traceLength - i - 1, SEPARATOR);
					break;
				}
			}

			// Only the next cause is handed on, and the recursion walks the rest. The chain stops
			// at the first null entry.
			if (causesIndex < causes.Length)
			{
				ADThrowable cause = causes[causesIndex];
				if (null != cause)
				{                
					appendStackTraceAsCause(stackTraceDetails, stackTraceName, adStackTraceElements, cause, traceLength, truncated, causes, causesIndex + 1, SEPARATOR);
				}
			}
		}

		private static void appendStackLinesLimitReached(System.Text.StringBuilder stackTraceDetails, int remaining, char SEPARATOR)
		{
			stackTraceDetails.
				Append(remaining).
				Append(" more lines truncated. ").
				Append("stack-trace-line-limit (").
				Append(STACK_TRACE_LINE_LIMIT).
				Append(") reached.").
				Append(SEPARATOR);
		}

		/// <summary>
		/// Appends a throwable as it would be a caused by...
		/// </summary>        
		/// <param name="stackTraceDetails">the stacktrace that we are building up as a caused by... </param>
		/// <param name="stackTraceName"> store the caused by here as well </param>
		/// <param name="causedTrace"> the throwable that is the cause </param>
		/// <param name="parentThrowable"> the throwable that we are printing stacktrace for </param>
		/// <param name="traceLength"> number of trace elements to include </param>
		/// <param name="truncated"> is the stacktrace truncated </param>
		/// <param name="causes"> list of causes </param>
		/// <param name="causesIndex"> the index we are working on </param>
		/// <param name="SEPARATOR"> The type of separator used to delimit each new line </param>
		private static void appendStackTraceAsCause(System.Text.StringBuilder stackTraceDetails, System.Text.StringBuilder stackTraceName, ADStackTraceElement[] causedTrace, ADThrowable parentThrowable, int traceLength, bool truncated, ADThrowable[] causes, int causesIndex, char SEPARATOR)
		{
			// Both traces are compared from their last frame upward. The tail frames they share
			// are summarised as "... n more" instead of being printed again.
			ADStackTraceElement[] stackTrace = parentThrowable.getAdStackTraceElements();
			int m = stackTrace.Length - 1;
			int n = causedTrace.Length - 1;

			while(m >= 0 && n >= 0 && (stackTrace[m].Equals(causedTrace[n])))
			{
				m--; n--;
			}
			// Example: a cause with 10 frames whose last 6 equal the enclosing trace's tail leaves
			// m at 3 and framesInCommon at 6.
			int framesInCommon = stackTrace.Length - 1 - m;

			stackTraceDetails.Append("Caused by: ").Append(parentThrowable.getClassName()).Append(SEPARATOR);

			if(stackTraceName != null)
			{
				stackTraceName.Append(parentThrowable.getClassName()).Append(":");
			}

			// With truncation on, printing is limited so the loop runs up to index traceLength -
			// 1.
			if(truncated && m > traceLength)
			{
				m = traceLength - 1;
			}

			int stackLineCounter = 0;
			for (int i = 0; i <= m; i++)
			{
				// A space separator keeps the whole trace on one line. Otherwise each frame gets a
				// tab indent under its "Caused by" header.
				stackTraceDetails.Append(SEPARATOR == SPACE ? SPACE : TAB).Append("at ");
				appendTraceElement(stackTrace[i], stackTraceDetails, SEPARATOR);

				if (stackLineCounter++ >= STACK_TRACE_LINE_LIMIT)
				{
					// The loop bound is inclusive of m, so m - i frames are left unprinted.
					appendStackLinesLimitReached(stackTraceDetails, m - i, SEPARATOR);
					break;
				}
			}

			if(framesInCommon != 0)
			{
				stackTraceDetails.Append(SEPARATOR == SPACE ?  SPACE : TAB);
				stackTraceDetails.Append("... ").Append(framesInCommon);
				stackTraceDetails.Append(" more").Append(SEPARATOR);
			}

			if (causesIndex < causes.Length)
			{
				ADThrowable cause = causes[causesIndex];                   
				if (null != cause)
				{            
					// This cause's own frames are passed on, so the next cause is compared with
					// its direct parent rather than the root.
					appendStackTraceAsCause(stackTraceDetails, stackTraceName, stackTrace, cause, traceLength, truncated, causes, causesIndex + 1, SEPARATOR);
				}
			}
		}

		/// <summary>
		/// Appends the Trace elements that we are gathering stacktrace info from
		/// The format is : classsname.methodname(filename:linenumber), with a tab in front of it.
		/// Example stack trace:
		/// java.lang.Exception: btApi.jar:btApi.stackTrace한글ȵȶȳ,abc: 10:54:16.772 NOTICE Sample inner exception for testing too
		/// at java.util.concurrent.ThreadPoolExecutor.runWorker(ThreadPoolExecutor.java:1110)
		/// at java.util.concurrent.ThreadPoolExecutor$Worker.run(ThreadPoolExecutor.java:603)
		/// at com.alvirel.ts.util.TSThread.run(TSThread.java:37)
		/// at java.lang.Thread.run(Thread.java:722)
		/// </summary>
		/// <param name="adStackTraceElement"> element to parse formation from </param>
		/// <param name="stackTraceDetails"> stackTraceDetails to add element to. </param>
		/// <param name="SEPARATOR"> The type of separator used to delimit each new line </param>
		private static void appendTraceElement(ADStackTraceElement adStackTraceElement, System.Text.StringBuilder stackTraceDetails, char SEPARATOR)
		{
			// The output format is "(file:line)" when the line is non-negative, "(file)" when it
			// is not, and "(Unknown Source)" when there is no file name.
			string fileName = adStackTraceElement.getFileName();
			int lineNumber = adStackTraceElement.getLineNumber();

			stackTraceDetails.Append
				(adStackTraceElement.getClassName()).Append('.').
				Append(adStackTraceElement.getMethodName()).
				Append(fileName != null && lineNumber >= 0 ? "(" + fileName + ":" + lineNumber + ")" : 
					                                         (fileName != null ?  "(" + fileName + ")" : "(Unknown Source)")).
				Append(SEPARATOR);
		}
	}

}
