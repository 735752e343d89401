using AlviRel.Agent.Conf;

namespace AlviRel.Agent
{
    /// <summary>
    /// The app agent's view of its configuration: the controller connection, the names the node
    /// reports under and the settings the agent's parts read through DotNetAgent.Configuration.
    /// The mobile agent's IAgentConfiguration.cs beside this file is another assembly's type.
    /// </summary>
    public interface IAgentConfiguration
    {
        ControllerConfiguration Controller { get; }

        string ApplicationName { get; }

        string TierName { get; }

        string NodeName { get; set; }

        string ComputerName { get; }

        StandaloneAgentConfiguration Standalone { get; }

        ICustomTransformationIdResolver InstrumentationIdMapper { get; }

        bool Enabled { get; }

        bool IisApplicationNameEnabled { get; }

        bool SecureGetterChains { get; }

        bool EumEnabled { get; }

        string AppAgentXml { get; }

        string ActivitiesXml { get; }

        string ControllerXml { get; }

        bool MarkNodeHistorical { get; }

        Ipc Ipc { get; }

        bool ProfilerOnFullNoDependencyMode { get; }

        int LogPullTimeout { get; }

        bool AgentPushConfig { get; }

        string ConfigOverridePath { get; }
    }
}
