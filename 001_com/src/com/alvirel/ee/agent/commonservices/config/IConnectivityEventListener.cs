/*
 * The nullable ConnectivityEvent parameter means a notification may carry null instead of
 * RECONNECTED.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.commonservices.config
{
    public interface IConnectivityEventListener
    {
        void notifyChannelListener(ConnectivityEvent? connectivityEvent);
    }
}
