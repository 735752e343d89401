/*
 * Defines three operating-system property key strings and a Windows check that inspects nothing.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace com.alvirel.ee.agent.util
{
    internal static class SystemInfo
    {
        public static readonly String OS_NAME = "os.name";
        public static readonly String OS_VERSION = "os.version";
        public static readonly String OS_ARCH = "os.arch";
        /// <summary>
        /// Returns true on every call, whatever platform the process runs on.
        /// </summary>
        public static bool isWindowsMachine() { return true; }    }
}
