/*
 * Names the connected, accepted and closed socket life cycle events as string constants visible to
 * subclasses and to the same assembly.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.instrumentation.events
{
    public class SocketLifeCycleEvents
    {
        protected internal const string CONNECTED = "CONNECTED";
        protected internal const string ACCEPTED = "ACCEPTED";
        protected internal const string CLOSED = "CLOSED";
    }
}
