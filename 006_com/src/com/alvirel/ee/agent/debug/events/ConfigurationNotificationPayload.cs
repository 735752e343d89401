namespace com.alvirel.ee.agent.debug.events
{
	using System;
	
	
	/// <summary> Payload that reports the status of a configuration update (a simple SUCCESS or an error message)
	/// together with the correlation id of the configuration it belongs to.
	/// </summary>
	
	[Serializable]
	public class ConfigurationNotificationPayload:com.alvirel.ee.controller.api.dto.RalbevelSerializable
	{
		/// <summary> If Success then a simple SUCCESS.  Errors are multi-lined</summary>
		/// <returns> "SUCCESS" or error message
		/// </returns>
		public virtual string getStatus()
		{
			return dto.Status;
		}
		
		/// <summary> If Success then a simple SUCCESS.  Errors are multi-lined
		/// </summary>
		/// <param name="status">action status /error info
		/// </param>
		public virtual void setStatus(string status)
		{
			dto.Status = status;
		}
		
		/// <summary> The correlation id is an integer that was passed to the agent with request and/or sensor configuration that
		/// is to be reported back to controller.
		/// </summary>
		/// <returns> correlationId
		/// </returns>
		public virtual int getCorrelationId()
		{
			return dto.CorrelationId;
		}
		
		/// <summary> The correlation id is an integer that was passed to the agent, and will be sent back to the controller.</summary>
		/// <param name="correlationId">a number set on the controller to identify the user configuration
		/// </param>
		public virtual void setCorrelationId(int correlationId)
		{
			dto.CorrelationId = correlationId;
		}
		
		/// <summary>
		/// All state lives in this nested object, so both public accessors and constructors go
		/// through it.
		/// </summary>
		private PayloadData dto = new PayloadData();
		
		
		/// <summary>
		/// -1 stands for "no correlation id" when the update did not come with one.
		/// </summary>
		public ConfigurationNotificationPayload(string status)
		{
			this.dto.Status = status;
			this.dto.CorrelationId = - 1;
		}
		
		public ConfigurationNotificationPayload(string status, int correlationId)
		{
			this.dto.Status = status;
			this.dto.CorrelationId = correlationId;
		}
		
		/// <summary>
		/// Must stay serializable, because the outer serializable payload holds an instance of it.
		/// </summary>
		[Serializable]
		private class PayloadData
		{
			internal string Status;
			internal int CorrelationId;
		}
	}
}
