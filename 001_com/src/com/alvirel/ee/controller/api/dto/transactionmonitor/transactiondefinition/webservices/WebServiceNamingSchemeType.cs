/*
 * Declares nine internal web service naming schemes.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices
{
    internal enum WebServiceNamingSchemeType
    {
        /// <summary>
        /// Several schemes combine the single-name ones, for example SERVICE_NAME_AND_PORT_NAME
        /// pairs the values at 0 and 1.
        /// </summary>
        SERVICE_NAME, PORT_NAME, OPERATION_NAME, ENDPOINT_INTERFACE_NAME,
        SERVICE_NAME_AND_PORT_NAME, PORT_NAME_AND_OPERATION_NAME_SCHEME,
        SERVICE_PORT_AND_OPERATION_NAME, SERVICE_NAME_AND_OPERATION_NAME, SERVICE_URL_NAME
    }
}
