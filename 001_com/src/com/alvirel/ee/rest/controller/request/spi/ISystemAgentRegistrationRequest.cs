/*
 * Declares a system agent registration request as mostly paired getters and setters, plus a
 * sendRequest call returning an HTTP execution response. Several getters, such as getMachineInfo,
 * getJVMInfo and getAccountKey, have no matching setter, so their values must come from the
 * implementation. Unlike the other two request interfaces, this one extends no base interface.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi
{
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

        /// <summary>
        /// The agent type is nullable here and in setAgentType, so the contract permits an unset
        /// type.
        /// </summary>
        AgentType? getAgentType();

        bool isForceAgentRegistrationConfig();

        ReregisterNodeTicket getReregisterNodeTicket();

	    string getMachineID();

        string getNodeID();

        bool hasInitializationInfo();

        /// <summary>
        /// Machine and node IDs are set together in this one call, since getMachineID and getNodeID
        /// have no separate setters.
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
