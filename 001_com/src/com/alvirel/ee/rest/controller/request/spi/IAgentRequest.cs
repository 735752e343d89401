/*
 * Defines a public agent request contract that extends IAppAgentRequest, so every implementation
 * also carries a component node id. Sending returns an HTTP execution response. Status, payload
 * text, exception text, a piggy-back object and a contextual-logging flag can be read afterwards.
 */
using com.alvirel.ee.events;
using System.Text;
using System;

namespace com.alvirel.ee.rest.controller.request.spi
{
    public interface IAgentRequest : IAppAgentRequest
    {
        /// <summary>
        /// The response type is fully qualified here and is not imported.
        /// </summary>
        com.alvirel.ee.util.spi.IHttpExecutionResponse sendRequest();

        string getAccountKey();

        string getStatusMessage();

        bool isStatusSuccess();

        string toStringPayload();

        /// <summary>
        /// Takes an exception and returns the builder, so callers can append further text.
        /// </summary>
        StringBuilder getExceptionString(Exception t);

        ResponsePiggyBackObject getPiggyBackObject();
        bool isContextualLoggingEnabled();
    }

}
