/*
 * Connectivity notifications; RECONNECTED is the only member and has the value 0.
 */
namespace com.alvirel.ee.agent.commonservices.config
{
	public enum ConnectivityEvent
	{
		RECONNECTED
	}
}
