using AlviRel.Agent;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public static partial class DotNetAgent
    {
        /// <summary>
        /// The Configuration LifetimeManager loads, seen through the settings its readers use.
        /// </summary>
        public static IAgentConfiguration Configuration { get; internal set; }
    }
}
