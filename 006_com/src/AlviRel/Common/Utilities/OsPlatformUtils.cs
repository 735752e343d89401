/*
 * Computes once whether the OS is Windows NT-based; the attribute lets platform analyzers treat
 * the property as a guard.
 */
using System.Runtime.Versioning;

namespace AlviRel.Common.Utilities
{
    internal static class OsPlatformUtils
    {
        [SupportedOSPlatformGuard("windows")]
        public static bool IsWindows { get; } = System.Environment.OSVersion.Platform == System.PlatformID.Win32NT;
    }
}
