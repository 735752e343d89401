/*
 * Defines the base contract that IAgentRequest extends. The component node id is set as a string
 * but read back as a long, so implementations must convert between the two.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    public interface IAppAgentRequest
    {

        long getComponentNodeId();

        void setComponentNodeId(string id);
    }

}
