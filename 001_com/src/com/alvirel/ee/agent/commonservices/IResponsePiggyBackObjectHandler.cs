/*
 * Single-method handler for a ResponsePiggyBackObject; because it returns void, any outcome stays
 * inside the implementation.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.events;
namespace com.alvirel.ee.agent.commonservices
{
    public interface IResponsePiggyBackObjectHandler
    {
        void handleResponsePiggyBackObject(ResponsePiggyBackObject responsePiggyBackObject);
    }
}
