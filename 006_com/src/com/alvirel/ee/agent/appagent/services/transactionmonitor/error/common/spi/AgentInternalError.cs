/*
 * Defines a named internal-error kind for the agent, with one shared static instance, and fills
 * the error-object contract with fixed strings built from that name. The private constructor
 * computes the unique key, display name and equality key once, and every getter returns one of
 * them. The display name serves as summary, event summary and event-detail key, while the raw name
 * is the event detail. matchName tests a candidate name for exact equality with the unique key.
 */
using System;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi
{
    public class AgentInternalError : AErrorObject {
        // static ocurences
        public static AgentInternalError REFLECTION_UTIL_ERROR = new AgentInternalError("reflec_util_error");
        //static ends

        private string errorUniqueKey;
        private readonly string displayName;
        private readonly ErrorKey errorKey;

        /// <summary>
        /// Private, so instances come only from static fields such as REFLECTION_UTIL_ERROR; for
        /// "reflec_util_error" the display name becomes " Agent internal error: reflec_util_error",
        /// leading space included.
        /// </summary>
        private AgentInternalError(string name): base(name) {
            this.errorUniqueKey = name;
            this.displayName = " Agent internal error: " + errorUniqueKey;
            this.errorKey = new AgentInternalErrorKey(name);
        }

        public override ErrorType? getType() {
            return ErrorType.AGENT_INTERNAL_ERROR;
        }

        public override bool matchName(String name) {
            return this.errorUniqueKey.Equals(name);
        }

        public override string getDisplayName() {
            return this.displayName;
        }

        public override string getSummary() {
            return this.displayName;
        }

        public override ErrorKey getErrorKey() {
            return this.errorKey;
        }

        public override string getUniqueKeyString() {
            return this.errorUniqueKey;
        }

        public override string getEventSummary() {
            return this.displayName;
        }

        public override string getKeyForEventDetail() {
            return this.displayName;
        }

        public override string getEventDetail() {
            return this.errorUniqueKey;
        }

        /// <summary>
        /// Equality key that compares and hashes by the error name alone, so two keys built from
        /// the same name are equal and share a hash code.
        /// </summary>
        private class AgentInternalErrorKey : ErrorKey {
            private string id;

            public AgentInternalErrorKey(string id) {
                this.id = id;
            }

            public override int GetHashCode() {
                int result = id.GetHashCode();
                return result;
            }

            public override bool Equals(Object obj) {
                AgentInternalErrorKey key = (AgentInternalErrorKey) obj;
                return id.Equals(key.id);
            }
        }
    }
}
