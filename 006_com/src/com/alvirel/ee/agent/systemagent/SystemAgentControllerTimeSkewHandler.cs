/*
 * Concrete skew handler for the system agent. The host, port and machine ID are fixed at
 * construction, while the disable flag can be changed at runtime through switchDisabled. The
 * request identity and communicator come from the base defaults.
 */
namespace com.alvirel.ee.agent.systemagent
{
    using AControllerTimeSkewHandler = com.alvirel.ee.agent.commonservices.timeskewhandling.AControllerTimeSkewHandler;


    public class SystemAgentControllerTimeSkewHandler : AControllerTimeSkewHandler
    {
        private readonly string controllerHost;

        private readonly int controllerPort;

        private readonly string machineID;

        /// <summary>
        /// Volatile, so a change made by switchDisabled from another thread is seen by the next
        /// run.
        /// </summary>
        private volatile bool isDisabled;

        public SystemAgentControllerTimeSkewHandler(AlviRel.Log.ILogger logger, string controllerHost, int controllerPort, string machineID, bool isDisabled) : base(logger)
        {
            this.controllerHost = controllerHost;
            this.controllerPort = controllerPort;
            this.machineID = machineID;
            // Goes through switchDisabled so the starting state is logged too. This works because
            // the base constructor has already stored the logger.
            switchDisabled(isDisabled);
        }

        protected internal override string getControllerHost()
        {
            return controllerHost;
        }

        protected internal override int getControllerPort()
        {
            return controllerPort;
        }

        protected internal override string getMachineID()
        {
            return machineID;
        }

        protected internal override bool isSkewCheckDisabled()
        {
            return isDisabled;
        }

        /// <summary>
        /// Logs the new state and then sets it. A run already past its disable check finishes
        /// anyway.
        /// </summary>
        public virtual void switchDisabled(bool isDisabled)
        {
            getLogger().Info($"Skew Handler is : [{((isDisabled) ? "disabled" : "enabled")}].");
            this.isDisabled = isDisabled;
        }
    }

}
