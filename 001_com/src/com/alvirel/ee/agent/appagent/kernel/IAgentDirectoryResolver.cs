/*
 * Declares conf and log directory lookups, each given a default path.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    public interface IAgentDirectoryResolver
    {
        string getConfDir(string defaultConfDir);

        string getLogDir(string defaultLogsDir); 
    }
}
