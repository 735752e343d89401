using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
	/// <summary>
	/// Base Service Exception.
	/// </summary>
	public class ServiceException : System.Exception
	{
		/// <summary>
		/// Constructor with message.
		/// </summary>
		/// <param name="message"> message </param>
		public ServiceException(string message) : base(message)
		{
		}
		/// <summary>
		/// Constructor with message and exception.
		/// </summary>
		/// <param name="message"> message </param>
		public ServiceException(String message, System.Exception exception) : base(message, exception)
		{
		}
	}
}
