/*
 * Declares the agent version string and an IBM JVM check.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IAgentEnvironment
    {
        string getAgentVersion();

        bool isIBMJVM();
    }
}
