/*
 * Flushes one host's entry from the Windows DNS resolver cache through dnsapi.dll. Flushes happen
 * at most once per five-minute window, and that window is shared by all hosts and threads.
 */
using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;

namespace AlviRel.Utils.Communication
{
    internal class DnsUtils
    {
        [DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCacheEntry_W", CharSet = CharSet.Unicode)]
        private static extern int DnsFlushResolverCacheEntry(string hostName);

        [SupportedOSPlatform("windows")]
        public static void FlushControllerDnsCacheEntry(string host)
        {
            
            // TryEnter returns immediately, so a concurrent caller skips the flush rather than
            // blocking.
            if (!Monitor.TryEnter(_lock)) //if everything is ok, then we don`t need to FlushControllerDnsCacheEntry so often
            {
                return;
            }
            try
            {
                if (HasIntervalElapsed())
                {
                    DnsFlushResolverCacheEntry(host);
                    _lastDnsEntryFlush = DateTime.Now.Ticks / 10000L;
                }
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        /// <summary>
        /// Milliseconds come from ticks / 10000. With the last flush at 1,000,000 ms, the next is
        /// allowed from 1,300,000 ms. The field starts at 0, so the first call flushes.
        /// </summary>
        private static bool HasIntervalElapsed() => (System.DateTime.Now.Ticks / 10000L - _lastDnsEntryFlush) >= ALLOWED_FLUSH_INTERVAL;

        private static object _lock = new object();
        private const long ALLOWED_FLUSH_INTERVAL = 300000; //milliseconds
        private static long _lastDnsEntryFlush;
    }
}
