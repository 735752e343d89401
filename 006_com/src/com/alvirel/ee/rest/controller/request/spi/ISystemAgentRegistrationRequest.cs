/*
 * Registration request for a system agent, standalone with its own sendRequest and account key.
 * Most fields have both a setter and a getter: install dir, version, properties, application, tier
 * and node names, agent type, force flag, ticket and the set of application names. Machine info,
 * JVM info and unique host information have only getters, and host info is set through
 * setHostIdentifyingInfo.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;
    using com.alvirel.ee.util.csspecific.collections;

    public interface ISystemAgentRegistrationRequest
    {
        string getMachineInfo();

        string getJVMInfo();

        string getUniqueHostInformation();

        string getInstallDir();

        string getAgentVersion();

        ADMap<string, string> getAgentProperties();

        string getApplicationName();

        string getApplicationComponentName();

        string getApplicationComponentNodeName();

        AgentType? getAgentType();

        bool isForceAgentRegistrationConfig();

        ReregisterNodeTicket getReregisterNodeTicket();

        string getMachineID();

        string getNodeID();

        bool hasInitializationInfo();

        /// <summary>
        /// This interface sets machine id and node id only together, in this call, and reads them
        /// back separately through getMachineID and getNodeID.
        /// </summary>
        void initializeSystemAgent(string machineID, string nodeID);

        void setHostIdentifyingInfo(string hostInfo);

        void setInstallDir(string installDir);

        void setAgentType(AgentType? agentType);

        void setAgentVersion(string version);

        void setAgentProperties(ADMap<string, string> agentProperties);

        void setReregisterNodeTicket(ReregisterNodeTicket ticket);

        void setForceAgentRegistrationConfig(bool force);

        void setApplicationName(string applicationName);

        void setApplicationComponentName(string applicationComponentName);

        void setApplicationComponentNodeName(string applicationComponentNodeName);

        ADHashSet<string> getSetOfApplicationNames();

        void setSetOfApplicationNames(ADHashSet<string> applicationNames);

        IHttpExecutionResponse sendRequest();

        string getAccountKey();
    }
}
