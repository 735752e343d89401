/*
 * Exposes the static agent REST request factory lookup through a virtual instance method, so a
 * subclass can return a different factory.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

    public class RestRequestFactory
    {

        public virtual IAgentRESTRequestFactory agentRestRequestFactory()
        {
            return AgentRestRequestFactory.getAgentRESTRequestFactory();
        }

    }
}
