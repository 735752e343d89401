using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
	/// <summary>
	/// Service Stop Exception.
	/// </summary>
	public class ServiceStopException : ServiceException
	{
		/// <summary>
		/// Constructor with message.
		/// </summary>
		/// <param name="message"> message </param>
		public ServiceStopException(string message)
			: base(message)
		{

		}
		/// <summary>
		/// Constructor with message and exception.
		/// </summary>
		/// <param name="message"> message </param>
		public ServiceStopException(string message, System.Exception e)
			: base(message, e)
		{

		}
	}
}
