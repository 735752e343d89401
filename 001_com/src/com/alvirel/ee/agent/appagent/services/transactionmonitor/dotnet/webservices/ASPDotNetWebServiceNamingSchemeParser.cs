/*
 * Implements INamingSchemeParser for ASP.NET web services by delegating to
 * ASPDotNetWebServiceNamingSchemeMappings, returning null for names it cannot resolve.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.webservices
{
    public class ASPDotNetWebServiceNamingSchemeParser : INamingSchemeParser
    {
        public virtual INamingScheme parseNamingScheme(String namingSchemeType)
        {
            return ASPDotNetWebServiceNamingSchemeMappings.getNamingScheme(namingSchemeType);
        }
    }
}
