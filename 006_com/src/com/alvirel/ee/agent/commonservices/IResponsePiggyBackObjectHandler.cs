/*
 * Handles one ResponsePiggyBackObject per call; instances are registered through
 * IAgentRESTRequestFactory.registerResponsePiggyBackObjectHandler.
 */
using com.alvirel.ee.events;

namespace com.alvirel.ee.agent.commonservices
{
	public interface IResponsePiggyBackObjectHandler
	{

		 void handleResponsePiggyBackObject(ResponsePiggyBackObject responsePiggyBackObject);
    }

}
