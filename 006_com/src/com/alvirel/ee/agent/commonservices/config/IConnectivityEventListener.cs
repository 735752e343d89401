/*
 * The parameter is a nullable ConnectivityEvent, so a listener can receive RECONNECTED or null.
 */
namespace com.alvirel.ee.agent.commonservices.config
{
	/// <summary>
	/// ConnectivityEventListener interface.
	/// </summary>
	public interface IConnectivityEventListener
	{

        void notifyChannelListener(ConnectivityEvent? connectivityEvent);

	}

}
