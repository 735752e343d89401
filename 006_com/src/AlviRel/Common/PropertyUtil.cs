using System;
using AlviRel.Log;

namespace AlviRel.Common
{
    /// <summary>
    ///     Utility methods for retrieving properties
    /// </summary>
    internal static class PropertyUtil
    {
        /// <summary>
        /// Retrieval is logged at Debug level, including the value, so secrets kept in these
        /// variables would appear in the logs.
        /// </summary>
        private static readonly LazyLogger Log = new("AlviRel.Agent.PropertyUtil");

        /// <summary>
        ///     Get .NET property from an environment variable, using either its name as is
        ///     or with '.' replaced by '_'
        /// </summary>
        /// <example>
        ///     GetProperty("alvirel.outputMode") will first try to load the environment
        ///     variable alvirel.outputMode. If that fails, we will then try alvirel_outputMode
        /// </example>
        public static string? GetProperty(string propName)
        {
            // first try retrieving property as is (without replacing . with _)

            string? retVal = Environment.GetEnvironmentVariable(propName);

            // An empty value is treated the same as an unset one, and the lookup falls through to
            // the underscored name.
            if (!string.IsNullOrEmpty(retVal))
            {
                Log.Debug($"Retrieved property '{propName}': {retVal}");
                return retVal;
            }

            // if that fails, try the name with . replaced by _
            if (propName.IndexOf('.') >= 0)
            {

                var convertedName = propName.Replace('.', '_');
                retVal = Environment.GetEnvironmentVariable(convertedName);
                if (!string.IsNullOrEmpty(retVal))
                {
                    Log.Debug($"Retrieved property '{propName}' using '{convertedName}': {retVal}");
                    return retVal;
                }
            }

            return null;
        }
    }
}
