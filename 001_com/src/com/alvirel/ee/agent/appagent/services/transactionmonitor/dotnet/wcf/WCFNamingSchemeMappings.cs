/*
 * Holds the static table that maps WCF naming scheme types to naming scheme objects. The static
 * constructor fills it before first use. getNamingScheme converts a configured name to its enum
 * value and looks it up, giving null instead of an exception when that fails.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.wcf;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.wcf
{
    public class WCFNamingSchemeMappings
    {
        /// <summary>
        /// Shared across the process; its one ServiceNameAndOperationNameNamingScheme instance is
        /// returned to every lookup of that type.
        /// </summary>
        internal static ADMap<WCFNamingSchemeType, INamingScheme> namingSchemeMappings = new ADHashMap<WCFNamingSchemeType, INamingScheme>();

        static WCFNamingSchemeMappings()
        {
            addMapping();
        }

        public static void addMapping()
        {
            namingSchemeMappings.put(WCFNamingSchemeType.SERVICE_NAME_AND_OPERATION_NAME, new ServiceNameAndOperationNameNamingScheme());
        }

        public static INamingScheme getNamingScheme(String schemeName)
        {

            try
            {
                // No enum value for the name makes .Value throw, and the catch below turns that,
                // or any other failure, into null.
                return namingSchemeMappings.get(WCFNamingSchemeTypeHelper.getEnumValue(schemeName).Value);
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
