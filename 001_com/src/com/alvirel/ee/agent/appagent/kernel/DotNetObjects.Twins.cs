/*
 * Keeps one shared REST request factory for the agent and a TestMode flag stored beside it.
 */
using AlviRel.Agent.Communication.Controller;
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{

    /// <summary>
    /// Returns the correct IAgentRESTRequestFactory for our environment
    /// </summary> 
    public static class AgentRestRequestFactory
    {
        /// <summary>
        /// Set once by the static initializer and never reassigned, so every caller gets this same
        /// instance.
        /// </summary>
        private static IAgentRESTRequestFactory restRequestFactory = new DotNetAgentRESTRequestFactory();
        private static bool testMode = false;
        public static bool TestMode
        {
            get { return testMode; }
            set { testMode = value; }
        }

        /// <summary>
        /// The result does not depend on TestMode.
        /// </summary>
        public static IAgentRESTRequestFactory getAgentRESTRequestFactory()
        {
            return restRequestFactory;
        }

    }
}
