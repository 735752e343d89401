/*
 * Debug event for the transient channel. Its sync flag is set true in the constructor and has no
 * other setter, so it always reports itself as synchronous, with a fixed 5000 ms wait. It carries
 * a list of transaction match point configs as its object.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System.Collections.Generic;
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using TransactionMatchPointConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionMatchPointConfig;

	/// <summary>
	/// Agent debug event for transient channel.
	/// </summary>
	public class AgentDebugTransientOperationEvent : AgentDebugEventBase
	{
		public const int SYNC_TIME_WAIT_MILLIS = 5000;

		public const string TYPE_AGENT_CONFIGURATION_RESPONSE = "transient_agent_config_response";

		private const long serialVersionUID = 7802299396243615864L;

		private bool sync;

		public AgentDebugTransientOperationEvent(string type, object eventObject) : base(type, eventObject)
		{
			setSync(true);
		}

		public override bool isSync()
		{
			return sync;
		}

		private void setSync(bool value)
		{
			this.sync = value;
		}

		public override long getSyncWaitTimeMillis()
		{
			return SYNC_TIME_WAIT_MILLIS;
		}

		public virtual IList<TransactionMatchPointConfig> getBTDiscoveryConfig()
		{
			// The cast assumes the event object is that list; any other non-null object throws
			// InvalidCastException.
			return (IList<TransactionMatchPointConfig>) getEventObject();
		}
	}

}
