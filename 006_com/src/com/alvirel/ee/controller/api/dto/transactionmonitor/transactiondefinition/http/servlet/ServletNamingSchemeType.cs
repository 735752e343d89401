/*
 * Six ways to name a servlet: full or simple class name, servlet name, URI, parameter value or
 * cookie value.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
    internal enum ServletNamingSchemeType
    {
        FULLY_QUALIFIED_CLASS_NAME,
        SIMPLE_CLASS_NAME,
        SERVLET_NAME,
        URI,
        PARAMETER_VALUE,
        COOKIE_VALUE
    }
}
