namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Class: RequestLogContext.
	/// 
	/// This class stores whether the request has been captured by the agent.
	/// </summary>
	public class RequestLogContext
	{
		/// <summary>
		/// Defaults to false; reset restores that so an instance can be reused across requests.
		/// </summary>
		private bool capture;
		public RequestLogContext()
		{
		}

		public virtual void reset()
		{
			capture = false;
		}


		/// <returns> <seealso cref="bool"/> This flag is true if the request has been captured by the agent. </returns>
		public virtual bool isCaptured()
		{
			return capture;
		}

		/// <summary>
		/// Sets if the request has been captured by the agent.
		/// </summary>
		/// <param name="captured"> <seealso cref="bool"/> This flag is true if the request has been captured by the agent. </param>
		public virtual void setCaptured(bool captured)
		{
			this.capture = captured;
		}

		[StructLayout(LayoutKind.Auto)]
		internal struct CaptureFlag
		{
			internal bool value;
		}
	}
}
