/*
 * Holds a static map from ASP.NET naming scheme types to scheme objects, which the static
 * constructor fills with a URI scheme and a ControllerAction scheme. getNamingScheme turns the
 * name into the enum type through the helper and then looks it up.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.asp;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.asp
{
    public class ASPDotNetNamingSchemeMappings
    {
        internal static ADMap<ASPDotNetNamingSchemeType, INamingScheme> namingSchemeMappings =
            new ADHashMap<ASPDotNetNamingSchemeType, INamingScheme>();

        static ASPDotNetNamingSchemeMappings()
        {
            addMapping();
        }

        public static void addMapping()
        {
            namingSchemeMappings.put(ASPDotNetNamingSchemeType.URI, new URINamingScheme());
            namingSchemeMappings.put(ASPDotNetNamingSchemeType.ControllerAction, new ControllerActionFallbackToURINamingScheme());
        }

        public static INamingScheme getNamingScheme(string schemeName)
        {
            try
            {
                // Any exception from the name conversion, from reading .Value or from the lookup
                // yields null, which ASPdotNetMVCUseControllerAction treats as nothing to apply.
                return namingSchemeMappings.get(ASPDotNetNamingSchemeTypeHelper.getEnumValue(schemeName).Value);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
