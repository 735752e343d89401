/*
 * Argument checks that reject a null, empty or whitespace-only app key or application name with an
 * ArgumentException naming the parameter.
 */
using System;

namespace AlviRel.Agent
{
    static class AgentUtilities
    {
        internal static void ValidateAppKey(string appKey)
        {
            if (string.IsNullOrWhiteSpace(appKey))
                throw new ArgumentException("The app key must not be empty.", nameof(appKey));
        }

        internal static void ValidateAppName(string appName)
        {
            if (string.IsNullOrWhiteSpace(appName))
                throw new ArgumentException("The application name must not be empty.", nameof(appName));
        }
    }
}
