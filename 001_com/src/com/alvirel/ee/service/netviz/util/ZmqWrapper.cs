/*
 * Drives NetMQ sockets through reflection over an assembly loaded from bytes at runtime. The
 * static constructor loads that assembly and binds constructor and method delegates that all
 * instances share. Each instance then holds one socket, opened as a push socket by connect or as a
 * pull socket by bind, used by send and recv, and released by cleanUp. When loading fails,
 * IsNetMQLoaded turns false and constructing an instance throws.
 */
using System;
using System.IO;
using System.Reflection;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace com.alvirel.ee.service.netviz.util
{
    public class ZmqWrapper
    {
        private const string NetmqDllName = "AlviRelNetMQ.dll";

        /// <summary>
        ///  Arg0 - channel string.
        ///  The Type of NetMQ.Sockets.PushSocket
        /// </summary>
        private static Type _pushSocketType;

        /// <summary>
        ///  Arg0 - channel string.
        ///  The Type of NetMQ.Sockets.PullSocket
        /// </summary>
        private static Type _pullSocketType;

        private static Type _netmqSocketType;
        private static Type _outgoingSocketExtensionsType;
        private static Type _iOutgoingSocketType;
        private static Type _receivingSocketExtensionsType;
        private static Type _iReceivingSocketType;

        private static OneParameterMethods.SafeOneParameterInstanceConstructorDelegate<Object, String> _pushSocketCtor;
        private static OneParameterMethods.SafeOneParameterInstanceConstructorDelegate<Object, String> _pullSocketCtor;
        private static ZeroParameterMethods.SafeZeroParameterVoidInstanceMethodDelegate<Object> _netmqSocketClose;

        private static ThreeParameterMethods.SafeThreeParameterStaticMethodDelegate<bool, Object, byte[], bool>
            _trySendFrameBytes;

        private static OneParameterMethods.SafeOneParameterStaticMethodDelegate<byte[], object> _receiveFrameBytes;

        /// <summary>
        /// Starts true; the static constructor body runs after this initializer and sets it to
        /// false only when the assembly load fails.
        /// </summary>
        public static bool IsNetMQLoaded { get; private set; } = true;
        private object _zmqSocket;

        /// <summary>
        /// Kept for log messages and for rebuilding the socket after a failed send.
        /// </summary>
        private string _lastKnownZmqChannel;

        private static readonly LazyLogger Log = new LazyLogger("ZmqWrapper");

        static ZmqWrapper()
        {
            Assembly netmqAssembly;
            try
            {
                // Any failure here, including a missing file or unreadable assembly, is caught by
                // the bare catch below.
                netmqAssembly = Assembly.Load(File.ReadAllBytes(Path.Combine(InstallationInformation.AssemblyRoot, NetmqDllName)));
            }
            catch
            {
                IsNetMQLoaded = false;
                Log.Error(
                    "Could not load AlviRelNetMQ.dll from the agent.dll directory NetViz is currently not supported on .net framework 2.0 and .net core");
                // Returning here leaves every delegate null, which is why the instance constructor
                // refuses to run.
                return;
            }

            InitializeDelegates(netmqAssembly);
        }

        public ZmqWrapper()
        {
            if (!IsNetMQLoaded)
            {
                throw new Exception("NetMQ is not loaded. ZmqWrapper cannot be initialized.");
            }
        }

        private static void InitializeDelegates(Assembly netmqAssembly)
        {
            // GetType with throwOnError true throws when a type is absent, and since this runs
            // inside the static constructor, later use of ZmqWrapper then fails with
            // TypeInitializationException.
            _netmqSocketType = netmqAssembly.GetType("NetMQ.NetMQSocket", true);
            _pushSocketType = netmqAssembly.GetType("NetMQ.Sockets.PushSocket", true);
            _pullSocketType = netmqAssembly.GetType("NetMQ.Sockets.PullSocket", true);
            _outgoingSocketExtensionsType = netmqAssembly.GetType("NetMQ.OutgoingSocketExtensions", true);
            _iOutgoingSocketType = netmqAssembly.GetType("NetMQ.IOutgoingSocket", true);
            _receivingSocketExtensionsType = netmqAssembly.GetType("NetMQ.ReceivingSocketExtensions", true);
            _iReceivingSocketType = netmqAssembly.GetType("NetMQ.IReceivingSocket", true);

            // Sets up delegates for the one-string socket constructors, the Close method and the
            // TrySendFrame and ReceiveFrameBytes extension methods, each selected by the listed
            // parameter types.
            OneParameterMethods.InitOnce(ref _pushSocketCtor, _pushSocketType, new[] {typeof(String)});
            OneParameterMethods.InitOnce(ref _pullSocketCtor, _pullSocketType, new[] {typeof(String)});
            ZeroParameterMethods.InitOnce(ref _netmqSocketClose, _netmqSocketType, "Close", new Type[0]);
            ThreeParameterMethods.InitOnce(ref _trySendFrameBytes, _outgoingSocketExtensionsType, "TrySendFrame", new []{_iOutgoingSocketType, typeof(byte[]), typeof(bool)});
            OneParameterMethods.InitOnce(ref _receiveFrameBytes, _receivingSocketExtensionsType, "ReceiveFrameBytes", new []{_iReceivingSocketType});
        }
        
        public void connect(string channel)
        {
            // An existing socket is closed before being replaced, so calling connect again
            // switches channels without leaving the old socket open.
            if (_zmqSocket != null)
            {
                Log.Trace($"Closing previous NetMQ connection to channel {_lastKnownZmqChannel}");
                _netmqSocketClose.Call(_zmqSocket);
            }

            _lastKnownZmqChannel = channel;
            // The channel string goes straight to the push socket's one-string constructor.
            _zmqSocket = _pushSocketCtor.Call(channel);
            Log.Trace($"Opened NetMQ connection to channel {channel}");
        }

        public void bind(string channel)
        {
            if (_zmqSocket != null)
            {
                Log.Trace($"Closing previous NetMQ connection to channel {_lastKnownZmqChannel}");
                _netmqSocketClose.Call(_zmqSocket);
            }

            _lastKnownZmqChannel = channel;
            // Same replacement as connect, but the pull socket's constructor is used.
            _zmqSocket = _pullSocketCtor.Call(channel);
            Log.Trace($"Bound NetMQ socket to channel {channel}");
        }

        public bool send(byte[] data)
        {
            // Returns false before connect or bind, or after cleanUp.
            if (_zmqSocket == null)
            {
                Log.Debug($"Attempted to send data to NetMQ channel {_lastKnownZmqChannel} with null socket.");
                return false;
            }

            bool sent = _trySendFrameBytes.Call(_zmqSocket, data, false);
            // After a failed first try the socket is closed and rebuilt once with the push
            // constructor on the last channel, and the send is tried one more time; that second
            // result is what the caller gets.
            if (!sent)
            {
                Log.Debug($"Failed to send data to NetMQ socket at chanel {_lastKnownZmqChannel}. Creating new socket and retrying send.");
                _netmqSocketClose.Call(_zmqSocket);
                _zmqSocket = _pushSocketCtor.Call(_lastKnownZmqChannel);
                sent = _trySendFrameBytes.Call(_zmqSocket, data, false);
                if (!sent && Log.IsDebugEnabled) {
                    Log.Debug($"Failed to send {data?.Length} bytes to NetMQ channel {_lastKnownZmqChannel}");
                }
            }

            if (sent)
            {
                Log.Trace($"Sent {data?.Length} bytes to NetMQ channel {_lastKnownZmqChannel}");
            }

            return sent;
        }

        public byte[] recv()
        {
            if (_zmqSocket == null)
            {
                Log.Debug($"Attempted to receive data from NetMQ channel {_lastKnownZmqChannel} with null socket.");
                return null;
            }

            // Returns whatever the reflected ReceiveFrameBytes call yields; the null return above
            // covers only the case of no socket.
            byte[] bytesReceived = _receiveFrameBytes.Call(_zmqSocket);
            Log.Trace($"Received {bytesReceived?.Length} bytes from NetMQ channel {_lastKnownZmqChannel}");
            return bytesReceived;
        }

        public void setReceiveTimeout(int value)
        {
            Log.Error("Called setReceiveTimeout which is not implemented. No timeout will be set");
        }

        /// <summary>
        /// Closes the current zmq connection and releases all resources.
        /// Implementation note - this should never throw, nor should it return an error code.
        /// Callers always give the same sane reaction to either case, which is to abort or error.
        /// </summary>
        public void cleanUp()
        {
            // Clearing the field makes repeat calls do nothing and makes later send and recv
            // return false and null.
            if (_zmqSocket != null)
            {
                Log.Trace($"Cleaning up NetMQ connection to channel {_lastKnownZmqChannel}");
                _netmqSocketClose.Call(_zmqSocket);
                _zmqSocket = null;
            }
        }

        public object getZMQSocket()
        {
            // Exposes the raw reflected socket object, which is null before connect or bind and
            // after cleanUp.
            return _zmqSocket;
        }
    }
}
