/*
 * Wraps a Socket and reads its local and remote IP endpoints on demand, turning any failure into
 * null for addresses or -1 for ports. The public getters go through two private endpoint readers.
 * Those readers share one static error counter across every instance, so the first 20 endpoint
 * failures in the process are logged as errors and later ones only at debug level.
 */
using AlviRel.Log;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network
{
    public class SocketWrapper
    {
        private static readonly LazyLogger Log = new LazyLogger("SocketWrapper");

        private Socket socket;

        private const long log_limit = 20;
        /// <summary>
        /// Counted process-wide and read and bumped with Interlocked; it only rises, so once
        /// log_limit is reached every later failure stays at debug level.
        /// </summary>
        private static long log_err_counter = 0;

        public SocketWrapper(Socket socket)
        {
            this.socket = socket;
        }

        public IPAddress getLocalAddress()
        {
            IPEndPoint endPoint = getLocalEndPoint();
            return endPoint != null ? endPoint.Address : null;
        }

        /// <summary>
        /// Returns the remote peer's port, not the local one; getLocalPort gives the local port.
        /// </summary>
        public int getPort()
        {
            IPEndPoint endPoint = getRemoteEndoint();
            return endPoint != null ? endPoint.Port : -1;
        }

        public int getLocalPort()
        {
            IPEndPoint endPoint = getLocalEndPoint();
            return endPoint != null ? endPoint.Port : -1;
        }

        public IPAddress getInetAddress()
        {
            IPEndPoint endPoint = getRemoteEndoint();
            return endPoint != null ? endPoint.Address : null;
        }

        public Socket getSocket()
        {
            return socket;
        }

        private IPEndPoint getLocalEndPoint()
        {
            try
            {
                // The property read and the cast share one try block, so a disposed socket or an
                // endpoint that is not an IPEndPoint both end in the catch and give a null result.
                return (IPEndPoint)socket.LocalEndPoint;
            }
            catch (Exception ex)
            {
                if (Interlocked.Read(ref log_err_counter) < log_limit)
                {
                    Interlocked.Increment(ref log_err_counter);
                    Log.Error(ex, "Error retrieving local endpoint property.");
                }
                else
                {
                    Log.Debug(ex, "Error retrieving local endpoint property.");
                }
            }
            return null;
        }

        private IPEndPoint getRemoteEndoint()
        {
            try
            {
                return (IPEndPoint)socket.RemoteEndPoint;
            }
            catch (Exception ex)
            {
                if (Interlocked.Read(ref log_err_counter) < log_limit)
                {
                    Interlocked.Increment(ref log_err_counter);
                    Log.Error(ex, "Error retrieving remote endpoint property.");
                }
                else
                {
                    Log.Debug(ex, "Error retrieving remote endpoint property.");
                }
            }
            return null;
        }
    }
}
