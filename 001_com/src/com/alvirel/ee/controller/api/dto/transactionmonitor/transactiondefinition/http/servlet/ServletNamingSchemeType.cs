/*
 * Declares six internal servlet naming schemes, from FULLY_QUALIFIED_CLASS_NAME at 0 to
 * COOKIE_VALUE at 5.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
    internal enum ServletNamingSchemeType
    {
        FULLY_QUALIFIED_CLASS_NAME, SIMPLE_CLASS_NAME,
        SERVLET_NAME, URI, PARAMETER_VALUE, COOKIE_VALUE
    }

}
