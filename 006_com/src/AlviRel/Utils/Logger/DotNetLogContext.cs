/*
 * Defines logger-name prefixes, each ending in a dot so a component name can be appended, as
 * DotNetThreadImpl does with ROOT.
 */
namespace AlviRel.Utils.Logger
{
    internal class DotNetLogContext
    {
        public static readonly string ROOT = "com.alvirel.";

        public static readonly string DOT_NET_WRAPPERS = "com.alvirel.ee.wrappers.";
        public static readonly string REST = "com.alvirel.REST.";
        public static readonly string CONFIGURATION_SERVICE = "com.alvirel.CONFIG.";
        public static readonly string RUNTIME = "com.alvirel.ee.util.runtime.";
    }
}
