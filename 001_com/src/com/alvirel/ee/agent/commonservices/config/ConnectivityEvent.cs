/*
 * RECONNECTED is the only connectivity event, so it is also the default value.
 */
namespace com.alvirel.ee.agent.commonservices.config
{
    public enum ConnectivityEvent
    {
        RECONNECTED
    }
}
