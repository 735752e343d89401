using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
	/// <summary>
	/// Service Start Exception.
	/// </summary>
	public class ServiceStartException: ServiceException
	{
		/// <summary>
		/// Constructor with message.
		/// </summary>
		/// <param name="message"> message </param>
		public ServiceStartException(string message)
			: base(message)
		{

		}
		/// <summary>
		/// Constructor with message and exception.
		/// </summary>
		/// <param name="message"> message </param>
		public ServiceStartException(string message, System.Exception e)
			: base(message, e)
		{

		}
	}
}
