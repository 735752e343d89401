/*
 * Nine naming choices built from service, port, operation, endpoint interface or service URL
 * names, used alone or combined.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices
{
    internal enum WebServiceNamingSchemeType
    {
        SERVICE_NAME,
        PORT_NAME,
        OPERATION_NAME,
        ENDPOINT_INTERFACE_NAME,
        SERVICE_NAME_AND_PORT_NAME,
        PORT_NAME_AND_OPERATION_NAME_SCHEME,
        SERVICE_PORT_AND_OPERATION_NAME,
        SERVICE_NAME_AND_OPERATION_NAME,
        SERVICE_URL_NAME
    }
}
