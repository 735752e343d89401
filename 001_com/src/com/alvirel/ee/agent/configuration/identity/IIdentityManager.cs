/*
 * configureInstance takes any number of XML file names through params; the other two methods save
 * an AgentIdentity or read one from an InputStream.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using AlviRel.Utils.Wrappers;
namespace com.alvirel.ee.agent.configuration.identity
{
    public interface IIdentityManager
    {
        AgentIdentity configureInstance(params string[] xmlFile);
        void saveAgentIdentity(AgentIdentity instanceInfo);

        AgentIdentity getAgentIdentity(InputStream inStream);
    }
}
