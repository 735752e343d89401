/*
 * Keeps the state for one exit-call target: a component id plus a flag saying whether that id is
 * an application id, or, for a federated back end, the account id it belongs to. Only the
 * timestamp and the re-resolution flag have setters.
 */
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall {
    public class ExitTracker {
        private ADLong componentId;
        /// <summary>
        /// Volatile so a write from one thread is seen by other threads without a lock; it starts
        /// false.
        /// </summary>
        private volatile bool alreadyNotifiedOfReResolution;
        private readonly bool componentIdIsAnAppId;
        private readonly bool federatedBackEnd;
        private readonly string federatedAccountId;
        private IAgentVolatileLong timestamp = new AgentVolatileLongImpl();

        /// <summary>
        /// Non-federated trackers leave the account id null, so getFederatedAccountId returns null
        /// for them.
        /// </summary>
        public ExitTracker(ADLong componentId, bool componentIdIsAnAppId) {
            this.componentId = componentId;
            this.componentIdIsAnAppId = componentIdIsAnAppId;
            this.federatedBackEnd = false;
            this.federatedAccountId = null;
        }

        /// <summary>
        /// Here the component id is never an app id and federatedBackEnd is true.
        /// </summary>
        public ExitTracker(string accountId, ADLong componentId) {
            this.componentId = componentId;
            this.federatedAccountId = accountId;
            this.componentIdIsAnAppId = false;
            this.federatedBackEnd = true;
        }

        public virtual ADLong getComponentId() {
            return componentId;
        }

        public virtual void setTimestamp(long timestamp) {
            this.timestamp.set(timestamp);
        }

        public virtual long getTimestamp() {
            return timestamp.get();
        }

        public virtual bool isAlreadyNotifiedOfReResolution() {
            return alreadyNotifiedOfReResolution;
        }

        public virtual void setAlreadyNotifiedOfReResolution(bool alreadyNotifiedOfReResolution) {
            this.alreadyNotifiedOfReResolution = alreadyNotifiedOfReResolution;
        }

        public virtual bool isComponentIdIsAnAppId() {
            return componentIdIsAnAppId;
        }

        public virtual bool isFederatedBackEnd() {
            return federatedBackEnd;
        }

        public virtual string getFederatedAccountId() {
            return federatedAccountId;
        }
    }
}
