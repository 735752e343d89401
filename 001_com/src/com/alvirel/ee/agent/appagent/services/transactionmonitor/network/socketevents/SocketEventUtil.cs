/*
 * Static helpers that find the socket behind an intercepted object and build a SocketEvent from
 * its endpoints. getSocket takes a Socket directly, or reads the Socket property of a
 * NetworkStream by reflection, and wraps the result in a SocketWrapper. For anything else it
 * returns null. createFromSocket then reads the local and remote address and port through the
 * wrapper.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
    using ReflectionException = com.alvirel.ee.agent.util.reflect.ReflectionException;
    using ReflectionUtility = com.alvirel.ee.agent.util.reflect.ReflectionUtility;
    using Socket = System.Net.Sockets.Socket;
    using NetworkStream = System.Net.Sockets.NetworkStream;

    /// <summary>
    /// <p> Provides utility methods for getting socket objects and creating socket events. </p>
    /// </summary>
    public class SocketEventUtil
    {
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("SocketEventUtil");

        /// <summary>
        /// The private constructor stops the class from being instantiated outside itself, leaving
        /// only the static members.
        /// </summary>
        private SocketEventUtil()
        {

        }

        public static SocketEvent createFromSocket(string type, SocketWrapper socket, string classNameSource)
        {
            // Placeholder for when the wrapper reports no address. Ports are read regardless, so
            // an event can carry a real port with an unknown host.
            string localHost = "<unknown-host>";

            System.Net.IPAddress inetLocalHost = socket.getLocalAddress();
            if (inetLocalHost != null)
            {
                localHost = iNetAddressToString(inetLocalHost);
            }
            int localPort = socket.getLocalPort();

            string remoteHost = "<unknown-host>";
            // The remote side comes from getInetAddress, paired with getPort below.
            System.Net.IPAddress inetSocketAddress = socket.getInetAddress();

            if (inetSocketAddress != null)
            {
                remoteHost = iNetAddressToString(inetSocketAddress);
            }
            int remotePort = socket.getPort();

            return new SocketEvent(type, localHost, localPort, remoteHost, remotePort, classNameSource);
        }

        public static SocketWrapper getSocket(object stream)
        {
            if (stream == null)
            {
                Log.Debug("stream is null");
                return null;
            }
            object socketObject;
            // Dispatches on runtime type. A Socket is wrapped as is, a NetworkStream is unwrapped
            // through reflection, and any other type is logged at warn level and yields null.
            switch (stream)
            {
                case Socket socket:
                    return new SocketWrapper(socket);
                case NetworkStream _:
                    socketObject = null;
                    try
                    {
                        socketObject = ReflectionUtility.invokeSimplePropertyOrFieldGetter(stream, "Socket", false);
                    }
                    catch (ReflectionException ex)
                    {
                        // A reflection failure leaves socketObject null. It is logged as an error
                        // only when isCached() is false.
                        if (!ex.isCached())
                        {
                            Log.Error("Error fetching socketObject");
                        }
                    }
                    if (socketObject == null)
                    {
                        Log.Debug("socketObject is null");
                        return null;
                    }
                    // The reflected value may be some other type, and only a Socket is accepted.
                    if (!(socketObject is Socket innerSocket))
                    {
                        Log.Debug($"socketObject instanceof {socketObject.GetType().Name}");
                        return null;
                    }
                    else
                    {
                        return new SocketWrapper(innerSocket);
                    }
                default:
                    Log.Warn("Cannot get socket from: " + stream.GetType().ToString());
                    return null;
            }
        }

        private static string iNetAddressToString(System.Net.IPAddress ipAddress)
        {
            return "/" + ipAddress?.ToString();
        }

    }
}
