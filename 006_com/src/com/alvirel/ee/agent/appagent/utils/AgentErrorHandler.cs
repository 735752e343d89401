using System;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.utils
{
	/// <summary>
	/// Receives the exceptions that the interceptor delegator front catches, so that they are
	/// recorded instead of reaching the instrumented application.
	/// </summary>
	public static class AgentErrorHandler
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ee.agent.appagent.utils.AgentErrorHandler");

		public static void handle(Exception t)
		{
			Log.Error(t, "Error in the interceptor delegator");
		}
	}
}
