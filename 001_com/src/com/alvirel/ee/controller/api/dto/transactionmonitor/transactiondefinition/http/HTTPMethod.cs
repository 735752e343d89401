/*
 * Declares four public HTTP methods, GET, POST, PUT and DELETE, numbered 0 to 3.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http
{
    public enum HTTPMethod
    {
        GET, POST, PUT, DELETE
    }
}
