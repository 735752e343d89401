/*
 * Declares five internal web service exit call fields, from TRANSPORT_URL to SOAP_ACTION.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    internal enum WebServiceExitCallConstants
    {
        TRANSPORT_URL, SERVICE_NAME, OPERATION_NAME, VENDOR_NAME, SOAP_ACTION
    }
}
