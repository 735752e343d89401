/*
 * Supplies the base time-skew handler with the controller host, port, machine id, node id, account
 * key and skew-check switch, all read from a configuration channel that is injected after
 * construction through setConfigChannel. Until that channel is set, the host, port and machine-id
 * getters throw, the skew check counts as disabled, and the node id, request machine id and
 * account key are null. Requests go through the agent's static controller communicator. After the
 * base computes a new skew, the agent delegate is notified.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.commonservices.timeskewhandling;
using com.alvirel.ee.rest.controller.request.spi;
namespace com.alvirel.ee.agent.appagent.kernel.controller
{
    public class AppAgentControllerTimeSkewHandler : com.alvirel.ee.agent.commonservices.timeskewhandling.AControllerTimeSkewHandler
    {
        /// <summary>
        /// Written by setConfigChannel and read by every getter; volatile, so a thread calling a
        /// getter sees the channel once another thread has set it.
        /// </summary>
        private volatile com.alvirel.ee.agent.appagent.kernel.config.xml.ConfigurationChannel configChannel;

        public AppAgentControllerTimeSkewHandler() : base(new AlviRel.Log.LazyLogger("com.alvirel.ControllerTimeSkewHandler"))
        {
        }

        protected internal override string getControllerHost()
        {
            // There is no fallback value here, unlike the nullable getters below, so this throws
            // until setConfigChannel has run.
            if (this.configChannel == null)
            {
                throw new InvalidOperationException("config channel is not set yet");
            }
            return this.configChannel.getControllerHost();
        }

        protected internal override int getControllerPort()
        {
            if (this.configChannel == null)
            {
                throw new InvalidOperationException("config channel is not set yet");
            }
            return this.configChannel.getControllerPort();
        }

        protected internal override string getMachineID()
        {
            if (this.configChannel == null)
            {
                throw new InvalidOperationException("config channel is not set yet");
            }
            return this.configChannel.getMachineID();
        }

        protected internal override bool isSkewCheckDisabled()
        {
            if (this.configChannel == null)
            {
                // With no channel yet, the check counts as disabled; with a channel, it is
                // disabled whenever controller communication is inactive.
                return true;
            }
            return !this.configChannel.isControllerCommunicationActive();
        }

        protected internal override string getComponentNodeId()
        {
            if (this.configChannel == null)
            {
                // Null rather than an exception, so a node id can be asked for before the channel
                // exists.
                return null;
            }
            return this.configChannel.getNodeIDString();
        }

        /// <summary>
        /// The skew request goes out, once the node is registered, with the channel's machine id and
        /// account key over the agent's own controller communicator, not the machine agent's
        /// AgentContext and coordinator.
        /// </summary>
        protected internal override string getSkewRequestMachineID()
        {
            return this.configChannel != null && this.configChannel.isRegistered() ? this.configChannel.getMachineID() : null;
        }

        protected internal override string getAccountKey()
        {
            // The null-conditional makes this null until a channel is set.
            return this.configChannel?.getAccountKey();
        }

        protected internal override AlviRel.Controller_api.Communication.Http.HttpCommunicator getControllerCommunicator()
        {
            // Taken from the static agent communicator, not the channel, so it does not depend on
            // setConfigChannel having run.
            return DotNetAgent.ControllerCommunicator;
        }

        public virtual void setConfigChannel(com.alvirel.ee.agent.appagent.kernel.config.xml.ConfigurationChannel configChannel)
        {
            this.configChannel = configChannel;
        }

        public override void logRequestResponse(IAppAgentRequest request, IAppAgentRequest response)
        {
            com.alvirel.ee.agent.appagent.kernel.config.AgentRequestLogger.log("TimeSkewRequest", request, response);
        }

        public override void calculateSkew(long controllerTimestamp)
        {
            // The base runs first, so the delegate is notified only after the computation
            // finishes; if the base throws, no notification is sent.
            base.calculateSkew(controllerTimestamp);
            AgentDelegateFactory.getAgentDelegate().notifySkewChange(this);
        }
    }
}
