/*
 * Maps a configuration string to a SOAPSuffixScheme value. Only param-value is registered, any
 * other key gives null, and a null key makes ContainsKey throw ArgumentNullException.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming
{
    internal class SOAPSuffixSchemeHelper
    {

        private static readonly Dictionary<string, SOAPSuffixScheme?> fields = new Dictionary<string, SOAPSuffixScheme?>();

        static SOAPSuffixSchemeHelper()
        {
            fields.Add("param-value", SOAPSuffixScheme.PARAM_VALUE);
        }

        public static SOAPSuffixScheme? getEnumValue(string input)
        {
            if (!fields.ContainsKey(input))
            {
                return null;
            }
            return fields[input];
        }
    }
}
