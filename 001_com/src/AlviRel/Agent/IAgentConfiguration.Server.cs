using AlviRel.Agent.Conf;

namespace AlviRel.Agent
{
    /// <summary>
    /// The app agent's view of its configuration: the controller connection and the names the
    /// node reports under. The mobile agent's IAgentConfiguration.cs beside this file is another
    /// assembly's type.
    /// </summary>
    public interface IAgentConfiguration
    {
        ControllerConfiguration Controller { get; }

        string ApplicationName { get; }

        string TierName { get; }

        string NodeName { get; }
    }
}
