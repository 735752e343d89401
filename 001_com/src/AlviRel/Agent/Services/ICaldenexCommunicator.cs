using Google.Protobuf;
using System;

namespace AlviRel.Agent.Services
{
    public interface IAgentService
    {
        void Start();

        void Stop();
    }
    
    /// <summary>
    /// The server connection used to authenticate, register, and report security data.
    /// </summary>
    public interface ICaldenexCommunicator : IAgentService
    {
        string NodeUuid { get; }

        /// <summary>
        /// Reports authenticate messages to server
        /// </summary>
        /// <returns>Caldenex session time</returns>
        TimeSpan Authenticate();

        /// <summary>
        /// Reports registration messages to server
        /// </summary>
        /// <returns>Configuration for the registered node</returns>
        CaldenexRegistration Register(string agentType, string agentVersion, bool securityEnabled);
        /// <summary>
        /// Returns false when the report is not sent.
        /// </summary>
        bool ReportVulnerabilityData(IMessage vulnerabilityData);
        bool ReportSecurityEventBatch(IMessage securityEventBatch);
    }
}
