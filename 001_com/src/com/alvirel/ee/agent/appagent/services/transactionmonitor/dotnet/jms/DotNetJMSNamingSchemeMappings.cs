/*
 * Static map from .NET JMS naming scheme types to JMS naming schemes, holding the single
 * destination-name scheme that the static constructor registers.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.config.naming;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.jms;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.jms
{
    public class DotNetJMSNamingSchemeMappings
    {
        internal static ADMap<DotNetJMSNamingSchemeType, AJMSNamingScheme> namingSchemeMappings =
            new ADHashMap<DotNetJMSNamingSchemeType, AJMSNamingScheme>();

        static DotNetJMSNamingSchemeMappings()
        {
            addMapping();
        }

        public static void addMapping()
        {
            namingSchemeMappings.put(DotNetJMSNamingSchemeType.DESTINATION_NAME, new DestinationNamingScheme());
        }

        public static AJMSNamingScheme getNamingScheme(string schemeName)
        {
            // There is no exception handling here, so a failed name conversion or an empty .Value
            // throws to the caller, unlike the ASP.NET mappings.
            return namingSchemeMappings.get(DotNetJMSNamingSchemeTypeHelper.getEnumValue(schemeName).Value);
        }
    }
}
