/*
 * Static map from ASP.NET web-service naming scheme types to web-service naming schemes; the
 * static constructor registers the service-name-and-operation-name scheme as its single entry.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.webservices;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.webservices
{
    public class ASPDotNetWebServiceNamingSchemeMappings
    {
        internal static ADMap<ASPDotNetWebServiceNamingSchemeType, AWebServiceNamingScheme> namingSchemeMappings =
            new ADHashMap<ASPDotNetWebServiceNamingSchemeType, AWebServiceNamingScheme>();

        static ASPDotNetWebServiceNamingSchemeMappings()
        {
            addMapping();
        }

        public static void addMapping()
        {
            namingSchemeMappings.put(ASPDotNetWebServiceNamingSchemeType.SERVICE_NAME_AND_OPERATION_NAME, new ServiceNameAndOperationNameNamingScheme());
        }

        public static AWebServiceNamingScheme getNamingScheme(string schemeName)
        {
            try
            {
                // Any exception from converting the name, reading .Value or the lookup is
                // swallowed and null returned, so ASPDotNetWebServiceNamingSchemeParser also
                // yields null for names it cannot resolve.
                return namingSchemeMappings.get(ASPDotNetWebServiceNamingSchemeTypeHelper.getEnumValue(schemeName).Value);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
