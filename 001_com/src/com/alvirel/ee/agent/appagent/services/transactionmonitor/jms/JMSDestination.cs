/*
 * Holds a JMS destination's type, business transaction name and destination name in a mutable
 * object that can be filled with init, cleared with reset and filled again.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms
{
    public class JMSDestination
    {
        public const string UNRESOLVED_DESTINATION_NAME = "Unresolved Destination";
        private MessageDestinationType? type;
        private string btName;
        private string destinationName;

        public JMSDestination()
        {
        }

        public JMSDestination(MessageDestinationType? type, string btName, string destName)
        {
            init(type, btName, destName);
        }

        /// <summary>
        /// Returns the same instance, so a call can be chained after the constructor or after
        /// reset. No argument is checked, so nulls are stored as given.
        /// </summary>
        public virtual JMSDestination init(MessageDestinationType? type, string btName, string destName)
        {
            this.type = type;
            this.btName = btName;
            destinationName = destName;
            return this;
        }

        public virtual void reset()
        {
            type = null;
            btName = null;
            destinationName = null;
        }

        public virtual MessageDestinationType? getType()
        {
            return type;
        }

        public virtual string getBTName()
        {
            return btName;
        }

        public virtual string getDestinationName()
        {
            return destinationName;
        }

        public override string ToString()
        {
            // btName is left out of this text; only the type and the destination name show.
            return "JMS Destination Type-" + this.type.ToString() + ":Name-" + destinationName;
        }

        /// <summary>
        /// One shared instance whose type is UNKNOWN and whose two names are both the unresolved
        /// text.
        /// </summary>
        public static readonly JMSDestination UNKNOWN_DESTINATION = new JMSDestination(MessageDestinationType.UNKNOWN, UNRESOLVED_DESTINATION_NAME, UNRESOLVED_DESTINATION_NAME);
    }
}
