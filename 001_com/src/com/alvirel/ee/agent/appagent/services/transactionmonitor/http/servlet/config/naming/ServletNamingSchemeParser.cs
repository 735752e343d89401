/*
 * Adapts the servlet naming mappings to the INamingSchemeParser interface, returning the shared
 * scheme for a type name, or null when the name cannot be resolved.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
    public class ServletNamingSchemeParser : INamingSchemeParser
    {
        public virtual INamingScheme parseNamingScheme(string namingSchemeType)
        {
            return ServletNamingSchemeMappings.getNamingScheme(namingSchemeType);
        }
    }
}
