/*
 * Five static, parameterless hooks, each with an empty body, so a call returns at once and records
 * nothing.
 */
namespace com.alvirel.ee.agent.util.debug
{
	public class MethodTimer
	{
		public static void methodTimerEumHeaderEnd()
		{
		}

		public static void methodTimerEumReadHeaderBegin()
		{
		}

		public static void methodTimerEumOnTxBeginEnd()
		{
		}

		public static void methodTimerEumOnTxBeginStart()
		{
		}

		public static void methodTimerEumWatchCheckEnd()
		{
		}
	}
}
