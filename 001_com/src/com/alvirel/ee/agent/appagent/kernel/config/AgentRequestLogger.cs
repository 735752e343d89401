/*
 * Writes a request/response pair to a dedicated logger as one Info-level block. Both log overloads
 * reduce their arguments to strings and hand them to logString, which frames them with banner
 * lines.
 */
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request.spi;
using System.Runtime.CompilerServices;
using System.Text;

namespace com.alvirel.ee.agent.appagent.kernel.config
{
    public class AgentRequestLogger
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.DEBUGRequestLogger");

        public static void log(string message, IAgentRequest configRequest, IAgentRequest configResponse)
        {
            // IAgentRequest values are rendered with toStringPayload, while the IAppAgentRequest
            // overload uses ToString; a null on either side becomes a null string.
            logString(message, configRequest != null ? configRequest.toStringPayload() : null, configResponse != null ? configResponse.toStringPayload() : null);
        }

        public static void log(string message, IAppAgentRequest request, IAppAgentRequest response)
        {
            logString(message, request != null ? request.ToString() : null, response != null ? response.ToString() : null);
        }

        public static void logString(string message, string request, string response)
        {
            // With message Config the block is a Config REQUEST banner, the request text, a Config
            // RESPONSE banner, the response text, and a closing row of asterisks; each missing
            // side prints as NULL.
            StringBuilder builder = new StringBuilder("************ " + message + " REQUEST ***********\n");
            if (request != null)
            {
                builder.Append(request);
            }
            else
            {
                builder.Append("NULL");
            }

            builder.Append("\n*********** " + message + " RESPONSE ************\n");
            if (response != null)
            {
                builder.Append(response);
            }
            else
            {
                builder.Append("NULL");
            }

            builder.Append("\n**********************************");
            // The block is always built and sent at Info, with no level check before building it.
            logger.Info(builder.ToString());
        }
    }
}
