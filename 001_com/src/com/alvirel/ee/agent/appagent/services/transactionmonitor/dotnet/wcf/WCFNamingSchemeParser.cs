/*
 * Resolves a WCF naming scheme name through the static WCFNamingSchemeMappings lookup, so it
 * returns null whenever that lookup does.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.wcf
{
    public class WCFNamingSchemeParser : INamingSchemeParser
    {
        public virtual INamingScheme parseNamingScheme(String namingSchemeType)
        {
            return WCFNamingSchemeMappings.getNamingScheme(namingSchemeType);
        }
    }
}
