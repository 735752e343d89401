/*
 * Implements INamingSchemeParser by delegating to ASPDotNetNamingSchemeMappings, so a name it
 * cannot resolve gives null rather than an exception.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.asp
{
    public class ASPDotNetNamingSchemeParser : INamingSchemeParser
    {
        public virtual INamingScheme parseNamingScheme(String namingSchemeType)
        {
            return ASPDotNetNamingSchemeMappings.getNamingScheme(namingSchemeType);
        }
    }
}
