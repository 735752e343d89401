/*
 * Resolves configuration and log directories by returning each given default unchanged, with no
 * lookup of its own.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config
{
    public class AgentDirectoryResolver : IAgentDirectoryResolver
    {
        public AgentDirectoryResolver()
        {
        }

        public string getConfDir(string defaultConfDir)
        {
            return defaultConfDir;
        }

        public string getLogDir(string defaultLogsDir)
        {
            return defaultLogsDir;
        }
    }
}
