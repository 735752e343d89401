/*
 * Keeps one process-wide IAgentProperties. Each subclass instance registers itself on
 * construction, setIAgentProperties can replace it, and the last write wins.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public class AgentPropertiesBase
    {
        private static IAgentProperties INSTANCE;
        
        protected internal AgentPropertiesBase()
        {
            // The explicit cast throws InvalidCastException if the subclass does not implement
            // IAgentProperties.
            INSTANCE = (IAgentProperties)this;
        }
        
        public static void setIAgentProperties(IAgentProperties iAgentProperties)
        {
            INSTANCE = iAgentProperties;
        }

        public static IAgentProperties getIAgentProperties()
        {
            return INSTANCE;
        }
    }
}
