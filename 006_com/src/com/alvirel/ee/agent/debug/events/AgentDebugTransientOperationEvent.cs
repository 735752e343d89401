/*
 * Debug event that is always synchronous, since the constructor sets sync to true and nothing else
 * changes it. It reports a fixed wait of 5000 ms and reads its payload as a list of match-point
 * configs.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System;
	using System.Collections.Generic;
	
	
	public class AgentDebugTransientOperationEvent:AgentDebugEventBase
	{
		private bool sync;

        private const long serialVersionUID = 7802299396243615864L;
        public static readonly string TYPE_AGENT_CONFIGURATION_RESPONSE = "AGENT_CONFIGURATION_RESPONSE";
        public const int SYNC_TIME_WAIT_MILLIS = 5000;

        public AgentDebugTransientOperationEvent(string type, Object eventObject) : base(type, eventObject)
        {
            Sync = true;
        }

        public override bool isSync()
        {
            return sync;
        }

        /// <summary>
        /// The setter is private, so only the constructor can change sync.
        /// </summary>
        private bool Sync
        {
            set
            {
                sync = value;
            }
        }

        /// <summary>
        /// Always returns 5000, whatever payload the event holds.
        /// </summary>
        public override long getSyncWaitTimeMillis()
        {
            return SYNC_TIME_WAIT_MILLIS;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the event object is not such a list. A null
        /// payload comes back as null.
        /// </summary>
        public virtual IList<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionMatchPointConfig> getBTDiscoveryConfig()
        {
            return (IList<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionMatchPointConfig>)getEventObject();
        }
    }
}
