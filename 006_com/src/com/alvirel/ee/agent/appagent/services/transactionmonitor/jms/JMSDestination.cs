/*
 * Holds one JMS message destination as a mutable value: a nullable destination type plus a bt name
 * and a destination name. An instance can be filled through the three-argument constructor or
 * later through init, and emptied again with reset, so one object can be reused for many
 * destinations. UNKNOWN_DESTINATION is a shared sentinel whose names are both
 * UNRESOLVED_DESTINATION_NAME.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms {
    public class JMSDestination {
        public static readonly string UNRESOLVED_DESTINATION_NAME = "UNRESOLVED"; // NOI18N

        /// <summary>
        /// Static initializers run in textual order, so UNRESOLVED_DESTINATION_NAME is already set
        /// when this runs; if it were moved below, both names here would be null. This single
        /// instance is shared by every caller, so init and reset must not be called on it.
        /// </summary>
        public static readonly JMSDestination UNKNOWN_DESTINATION = new JMSDestination(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageDestinationType.UNKNOWN, UNRESOLVED_DESTINATION_NAME, UNRESOLVED_DESTINATION_NAME); // NOI18N

        /// <summary>
        /// Nullable so that reset can clear it; null therefore means the instance is not
        /// initialised.
        /// </summary>
        private com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageDestinationType? type_Renamed;
        private System.String btName;
        private System.String destinationName;

        public JMSDestination() {
        }

        public JMSDestination(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageDestinationType? type, System.String btName, System.String destName) {
            init(type, btName, destName);
        }

        /// <summary>
        /// Returns this so a reused or new instance can be set and used in one expression, e.g. new
        /// JMSDestination().init(type, bt, dest).
        /// </summary>
        public virtual JMSDestination init(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageDestinationType? type, System.String btName, System.String destName) {
            type_Renamed = type;
            this.btName = btName;
            destinationName = destName;
            return this;
        }

        /// <summary>
        /// After reset all three getters return null until init is called again.
        /// </summary>
        public virtual void reset() {
            type_Renamed = null;
            btName = null;
            destinationName = null;
        }

        public virtual com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageDestinationType? getType() {
            return type_Renamed;
        }

        public virtual System.String getBTName() {
            return btName;
        }

        public virtual System.String getDestinationName() {
            return destinationName;
        }

        public override System.String ToString() {
            return "JMSDestination{" + "type=" + type_Renamed + ", destinationName='" + destinationName;
        }
    }
}
