/*
 * Root request contract holding a component node id that is set as a string but read as a long.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    public interface IAppAgentRequest
    {        
        long getComponentNodeId();

        void setComponentNodeId(string id);
    }
}
