/*
 * Holds the static table that maps remoting naming scheme types to naming scheme objects. The
 * static constructor fills it before first use. getNamingScheme turns a configured scheme name
 * into its enum value and looks it up, returning null instead of throwing.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.remoting;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.naming;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.remoting
{
    public class DotNetRemotingNamingSchemeMappings
    {
        /// <summary>
        /// Shared by all callers, so the one SimpleClassNameAndMethodNameNamingScheme instance is
        /// returned to every lookup of that type.
        /// </summary>
        internal static ADMap<DotNetRemotingNamingSchemeType, INamingScheme> namingSchemeMappings = new ADHashMap<DotNetRemotingNamingSchemeType, INamingScheme>();

        static DotNetRemotingNamingSchemeMappings()
        {
            addMapping();
        }

        public static void addMapping()
        {
            namingSchemeMappings.put(DotNetRemotingNamingSchemeType.SIMPLE_CLASS_NAME_AND_METHOD_NAME, new SimpleClassNameAndMethodNameNamingScheme());
        }

        public static INamingScheme getNamingScheme(String schemeName)
        {
            try
            {
                // If the helper finds no enum value for the name, .Value throws
                // InvalidOperationException, which the catch turns into null.
                return namingSchemeMappings.get(DotNetRemotingNamingSchemeTypeHelper.getEnumValue(schemeName).Value);
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
