using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
	/// <summary>
	/// Base Exception for the Kernel.
	/// </summary>
	public class KernelException : System.Exception
	{
		/// <summary>
		/// Constructor with message.
		/// </summary>
		/// <param name="message"> message </param>
		public KernelException(string message)
			: base(message)
		{

		}
		/// <summary>
		/// Constructor with message and exception.
		/// </summary>
		/// <param name="message"> message </param>
		public KernelException(string message, System.Exception e)
			: base(message, e)
		{

		}
	}
	/// <summary>
	/// Exception for controlling problems starting the kernel.
	/// </summary>
	public class KernelStartException : KernelException
	{
		/// <summary>
		/// Constructor with message.
		/// </summary>
		/// <param name="message"> message </param>
		public KernelStartException(string message)
			: base(message)
		{

		}
		/// <summary>
		/// Constructor with message and exception.
		/// </summary>
		/// <param name="message"> message </param>
		public KernelStartException(string message, System.Exception e)
			: base(message, e)
		{

		}
	}
}
