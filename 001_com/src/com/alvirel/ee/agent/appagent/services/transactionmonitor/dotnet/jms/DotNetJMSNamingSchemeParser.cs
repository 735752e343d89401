/*
 * Implements INamingSchemeParser for .NET JMS by delegating to DotNetJMSNamingSchemeMappings,
 * whose exceptions pass straight through to the caller.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.jms
{
    public class DotNetJMSNamingSchemeParser : INamingSchemeParser
    {
        public virtual INamingScheme parseNamingScheme(String namingSchemeType)
        {
            return DotNetJMSNamingSchemeMappings.getNamingScheme(namingSchemeType);
        }
    }
}
