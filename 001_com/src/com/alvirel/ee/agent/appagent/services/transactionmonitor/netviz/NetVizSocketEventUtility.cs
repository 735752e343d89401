/*
 * Turns a socket event's remote host string into the destination host name used for NetViz. It
 * picks one side of a "/" and swaps loopback names for this host's unique information from the
 * configuration channel. When no usable name remains it returns "unresolved_server".
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.util.net;
using com.alvirel.ee.util.stringop;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz
{

    public class NetVizSocketEventUtility
    {
        private readonly ILogger logger = new LazyLogger("com.alvirel.tm.network.NetVizSocketEventUtility");
        /// <summary>
        /// Cached after the first non-null result from the configuration channel; a null result is
        /// fetched again on the next call.
        /// </summary>
        private string uniqueHostInformation;

        public NetVizSocketEventUtility()
        {
        }
        
        public virtual string getUniqueHostInformation()
        {
            if (uniqueHostInformation == null)
            {
                uniqueHostInformation = TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getUniqueHostInformation();
            }
            return uniqueHostInformation;
        }

        public virtual int getRemotePortFromSocket(SocketWrapper socket)
        {
            return socket.getPort();
        }

        public virtual SocketWrapper getSocket(object stream)
        {
            return SocketEventUtil.getSocket(stream);
        }

        public virtual string getRemoteHostFromSocketEvent(SocketEvent socketEvent)
        {
            string[] remoteHosts = StringOperations.splitWrapper(socketEvent.getRemoteHost(), "/", 2);
            string remoteHostName;
            if (remoteHosts.Length == 1)
            {
                var targetLogger = logger;
                ILogger.DebugLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(51, 1, targetLogger, out bool isEnabled);
                if (isEnabled)
                {
                    interpolatedStringHandler.AppendLiteral("improper remoteHostName: ");
                    interpolatedStringHandler.AppendFormatted<string>(socketEvent.getRemoteHost());
                    interpolatedStringHandler.AppendLiteral(", returning default value.");
                }
                targetLogger.Debug(interpolatedStringHandler);
                return "unresolved_server";
            }
            remoteHostName = StringOperations.isEmpty(remoteHosts[0]) ? remoteHosts[1] : remoteHosts[0];
            // A loopback destination is reported under this host's unique information, or as
            // "unresolved_server" when that information is empty.
            if (NetworkUtil.isLocalhost(remoteHostName))
            {
                remoteHostName = getUniqueHostInformation();
                if (StringOperations.isEmpty(remoteHostName))
                {
                    remoteHostName = "unresolved_server";
                }
            }
            return remoteHostName;
        }
    }

    /// <summary>
    /// Creates a new utility on every Get, and each instance has its own cached host information.
    /// </summary>
    public sealed class NetVizSocketEventUtility_Factory : dagger.@internal.Factory<NetVizSocketEventUtility>, AlviRel.Common.IServiceProvider<NetVizSocketEventUtility>
    {
        public NetVizSocketEventUtility_Factory()
        {
        }

        public NetVizSocketEventUtility Get()
        {
            return new NetVizSocketEventUtility();
        }

        public static dagger.@internal.Factory<NetVizSocketEventUtility> create()
        {
            return new NetVizSocketEventUtility_Factory();
        }
    }
}
