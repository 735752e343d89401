/*
 * Declares the agent version and flags: Java agent, Sun JVM, .NET, isInPreMain.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IAgentProperties
    {
        string getAgentVersion();

        bool isJavaAgent();

        bool isSunJVM();

        bool isDotNet();

        bool isInPreMain();
    }
}
