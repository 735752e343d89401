/*
 * Resolves a servlet naming scheme name to a scheme object held in a static map that the static
 * constructor fills once before any lookup. Each ServletNamingSchemeType maps to a single
 * instance, so every lookup of the same type returns the same shared object.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.csspecific.collections;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{

    public class ServletNamingSchemeMappings
    {
        /// <summary>
        /// Keyed by scheme type; filled by the static constructor and read only by getNamingScheme.
        /// </summary>
        internal static ADMap<ServletNamingSchemeType, AServletNamingScheme> namingSchemeMappings = new ADHashMap<ServletNamingSchemeType, AServletNamingScheme>();

        static ServletNamingSchemeMappings()
        {
            addMapping();
        }

        /// <summary>
        /// Registers the six supported scheme types, each with one instance; the static constructor
        /// runs it before any lookup can happen.
        /// </summary>
        public static void addMapping()
        {
            namingSchemeMappings.put(ServletNamingSchemeType.FULLY_QUALIFIED_CLASS_NAME, new FQClassNameNamingScheme());
            namingSchemeMappings.put(ServletNamingSchemeType.SERVLET_NAME, new ServletNameNamingScheme());
            namingSchemeMappings.put(ServletNamingSchemeType.COOKIE_VALUE, new CookieNamingScheme());
            namingSchemeMappings.put(ServletNamingSchemeType.PARAMETER_VALUE, new ParameterNamingScheme());
            namingSchemeMappings.put(ServletNamingSchemeType.URI, new URINamingScheme());
            namingSchemeMappings.put(ServletNamingSchemeType.SIMPLE_CLASS_NAME, new SimpleClassNameNamingScheme());
        }

        public static AServletNamingScheme getNamingScheme(string schemeName)
        {
            try
            {
                // The name is converted to a nullable enum and unwrapped with Value. If the
                // conversion yields no value, Value throws; that exception, or any other from the
                // lookup, is dropped below.
                return namingSchemeMappings.get(ServletNamingSchemeTypeHelper.getEnumValue(schemeName).Value);
            }
            catch (Exception )
            {
                //ignore
            }

            // Reached only after an exception, so null here means the name could not be resolved.
            return null;
        }
    }
}
