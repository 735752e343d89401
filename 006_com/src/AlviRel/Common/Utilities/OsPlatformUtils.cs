using System.Runtime.Versioning;

namespace AlviRel.Common.Utilities
{
    internal static class OsPlatformUtils
    {
        [SupportedOSPlatformGuard("windows")]
        public static bool IsWindows { get; } = true;
    }
}
