/*
 * Status payload with an integer correlation id; the one-argument constructor sets the id to -1,
 * so callers that leave the id out get -1.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class ConfigurationNotificationPayload : RalbevelSerializable, Serializable
	{
		private string status;
		/// <summary>
		/// A plain int rather than a nullable one, so the case with no id is the -1 set by the
		/// one-argument constructor.
		/// </summary>
		private int correlationId;

		public ConfigurationNotificationPayload(string status)
		{
			this.status = status;
			this.correlationId = -1;
		}

		public ConfigurationNotificationPayload(string status, int correlationId)
		{
			this.status = status;
			this.correlationId = correlationId;
		}

		public virtual string getStatus()
		{
			return status;
		}

		public virtual void setStatus(string status)
		{
			this.status = status;
		}

		public virtual int getCorrelationId()
		{
			return correlationId;
		}

		public virtual void setCorrelationId(int correlationId)
		{
			this.correlationId = correlationId;
		}
	}

}
