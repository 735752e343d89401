/*
 * Treats the ENABLE_NLOG environment variable as an on/off switch for NLog. Only text that
 * bool.TryParse reads as true, such as "TRUE", turns it on. An unset, empty or other value counts
 * as off. EnableNLog sets the variable for this process only.
 */
using System;

namespace AlviRel.Log
{
    internal class EnvironmentUtils
    {
        private static readonly string ENABLE_NLOG = "ENABLE_NLOG";

        public static bool IsNLogEnabled()
        {
            var result = Environment.GetEnvironmentVariable(ENABLE_NLOG) ?? string.Empty;

            if (string.IsNullOrEmpty(result))
                return false;

            if (!bool.TryParse(result, out var isEnabled))
                return false;

            return isEnabled;
        }

        public static void EnableNLog()
        {
            Environment.SetEnvironmentVariable(ENABLE_NLOG, "true");
        }
    }
}
