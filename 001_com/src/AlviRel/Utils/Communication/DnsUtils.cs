/*
 * Removes one host's entry from the Windows DNS resolver cache through dnsapi.dll, allowing at
 * most one flush per 300,000 ms (five minutes) for all callers together.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;

namespace AlviRel.Utils.Communication
{
    internal class DnsUtils
    {
        [DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCacheEntry_W", SetLastError = false, ExactSpelling = false, PreserveSig = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        private static extern int DnsFlushResolverCacheEntry(string hostName);

        private static readonly object _lock = new();
        private const long ALLOWED_FLUSH_INTERVAL = 300000;
        /// <summary>
        /// Milliseconds derived from DateTime.Now ticks (10,000 ticks per ms); it starts at 0, so
        /// the first flush attempt always passes the interval check.
        /// </summary>
        private static long _lastDnsEntryFlush;

        [SupportedOSPlatform("windows")]
        public static void FlushControllerDnsCacheEntry(string host)
        {
            // Non-blocking: if another thread holds the lock, the call returns at once without
            // flushing.
            if (!Monitor.TryEnter(_lock))
            {
                return;
            }
            try
            {
                // Example: last flush at 1,000,000 ms and now 1,200,000 ms gives 200,000 <
                // 300,000, so nothing is flushed.
                if (HasIntervalElapsed())
                {
                    // The native return code is ignored; the timestamp advances regardless of the
                    // result.
                    DnsFlushResolverCacheEntry(host);
                    _lastDnsEntryFlush = DateTime.Now.Ticks / 10000L;
                }
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        private static bool HasIntervalElapsed()
        {
            return DateTime.Now.Ticks / 10000L - _lastDnsEntryFlush >= ALLOWED_FLUSH_INTERVAL;
        }
    }
}
