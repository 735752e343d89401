/*
 * Common request to the controller: sendRequest returns an IHttpExecutionResponse. The request
 * exposes status success and message, payload text, a piggy-back response object, the account key
 * and exception text built into a StringBuilder.
 */
using com.alvirel.ee.util.spi;
using com.alvirel.ee.events;
using com.alvirel.ee.events.translate;
using System.Text;

namespace com.alvirel.ee.rest.controller.request.spi
{
    public interface IAgentRequest : IAppAgentRequest
    {
        IHttpExecutionResponse sendRequest();

        string getAccountKey();

        string getStatusMessage();

        bool isStatusSuccess();

        string toStringPayload();

        StringBuilder getExceptionString(System.Exception t);

        ResponsePiggyBackObject getPiggyBackObject();

        bool isContextualLoggingEnabled();
    }
}
