/*
 * Turns a naming-scheme string from configuration into one of two shared naming-scheme instances,
 * created once and returned on every call.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.naming
{
    public class POJONamingSchemeParser : INamingSchemeParser
    {
        private static FQClassNameNamingScheme fqClassNameNamingScheme = new FQClassNameNamingScheme();
        private static SimpleClassNameNamingScheme simpleClassNameNamingScheme = new SimpleClassNameNamingScheme();

        public virtual INamingScheme parseNamingScheme(string namingSchemeType)
        {
            POJONamingSchemeType? pojoNamingSchemeType = POJONamingSchemeTypeHelper.getEnumValue(namingSchemeType);
            // Only the fully-qualified-class-name type selects the full-name scheme. Any other
            // value, including a null result from the helper, falls back to the simple class name
            // scheme.
            if (POJONamingSchemeType.FULLY_QUALIFIED_CLASS_NAME == pojoNamingSchemeType)
            {
                return fqClassNameNamingScheme;
            }
            return simpleClassNameNamingScheme;
        }
    }
}
