/*
 * Four methods numbered GET = 0 to DELETE = 3, with GET as the default.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http
{
    public enum HTTPMethod
    {
        GET,
        POST,
        PUT,
        DELETE,
    }
}
