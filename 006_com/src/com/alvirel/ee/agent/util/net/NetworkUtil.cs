/*
 * Tells whether a host string names the local loopback host.
 */
using System;

namespace com.alvirel.ee.agent.util.net
{
    internal class NetworkUtil
    {
        private const string LOCALHOST_IP = "127.0.0.1";
        private const string LOCALHOST_NAME = "localhost";
        private const string LOCALHOST_IPV6 = "::1";

        public static bool isLocalhost(string host)
        {
            // Only the name is compared case-insensitively; the IPs must match exactly, and a null
            // host throws on ToLower.
            return host.ToLower().Equals(LOCALHOST_NAME) || host.Equals(LOCALHOST_IP) || host.Equals(LOCALHOST_IPV6);
        }
    }
}
