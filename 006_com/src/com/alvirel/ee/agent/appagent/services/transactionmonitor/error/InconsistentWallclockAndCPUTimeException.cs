/*
 * Exception type whose constructors pass a message, a cause, or both on to Exception.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error
{
	using System;

	public class InconsistentWallclockAndCPUTimeException : Exception
	{
		public InconsistentWallclockAndCPUTimeException()
		{
		}
		public InconsistentWallclockAndCPUTimeException(string s) : base(s)
		{
		}
		public InconsistentWallclockAndCPUTimeException(string s, Exception throwable) : base(s, throwable)
		{
		}
		/// <summary>
		/// Keeps only the cause's message; the cause itself is not attached as the inner exception.
		/// </summary>
		public InconsistentWallclockAndCPUTimeException(Exception throwable) : base(throwable.Message)
		{
		}
	}
}
