using System;

namespace com.alvirel.ee.service.netviz.rest.agent
{

	/// <summary>
	/// This is an exception wrapper if the underlying exception throws one.
	/// 
	/// </summary>
	public class NetVizAgentException : Exception
	{

		/// <summary>
		/// Set only by the status-code constructor; the other constructors leave it at zero, so
		/// zero can mean "no status given".
		/// </summary>
		private int statusCode;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public NetVizAgentException() {
		}

		/// <summary>
		/// Constructor with the message.
		/// </summary>
		public NetVizAgentException(string message) : base(message) {
		}

		/// <summary>
		/// Constructor with the message.
		/// </summary>
		public NetVizAgentException(string message, Exception cause) : base(message, cause) {
		}

		/// <summary>
		/// Constructor with the status code.
		/// </summary>
		public NetVizAgentException(int statusCode, Exception cause) : base(Convert.ToString(statusCode), cause) {
			this.statusCode = statusCode;
		}

		public virtual int getStatusCode()
		{
			return statusCode;
		}

		/// <summary>
		/// True only when the wrapped cause is a WebException; a null or other inner exception
		/// gives false.
		/// </summary>
		public virtual bool isConnectionError()
		{
			if (InnerException is System.Net.WebException)
			{
				return true;
			}
			return false;
		}
	}

}
