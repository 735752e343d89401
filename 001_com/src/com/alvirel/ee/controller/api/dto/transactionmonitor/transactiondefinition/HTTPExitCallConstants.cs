/*
 * Declares four internal HTTP exit call fields: HOST, PORT, URI and QUERY_STRING.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    internal enum HTTPExitCallConstants
    {
        HOST, PORT, URI, QUERY_STRING
    }

}
