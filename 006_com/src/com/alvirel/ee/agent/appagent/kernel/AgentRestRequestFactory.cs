/*
 * Keeps one request factory for the whole process, created when the class is first used, and hands
 * that same instance to every caller.
 */
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public static class AgentRestRequestFactory
    {
        private static bool testMode;

        public static bool TestMode
        {
            get
            {
                return testMode;
            }
            set
            {
                testMode = value;
            }
        }

        /// <summary>
        /// Set once by the static initializer. Nothing here replaces it, so every caller shares
        /// this factory.
        /// </summary>
        private static IAgentRESTRequestFactory restRequestFactory = new AlviRel.Agent.Communication.Controller.DotNetAgentRESTRequestFactory();
        public static IAgentRESTRequestFactory getAgentRESTRequestFactory()
        {
           return restRequestFactory;
        }
    }
}
