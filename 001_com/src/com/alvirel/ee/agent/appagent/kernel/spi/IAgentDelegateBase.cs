/*
 * Declares an agent description and a flag query, isTranformerDisabled, spelled as declared.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IAgentDelegateBase
    {

        string getAgentDescription();
       
        bool isTranformerDisabled();
    }
}
