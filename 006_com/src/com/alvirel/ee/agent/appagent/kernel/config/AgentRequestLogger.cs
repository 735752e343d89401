/*
 * Builds one text block from a message, a request and a response, and writes it at info level to a
 * static logger. Both log overloads turn their arguments into strings, keeping null as null, and
 * pass them to logString. logString assembles a prefix and the message, then the request or a
 * placeholder, then a second piece around the message, then the response or a placeholder, and
 * then a closing piece.
 */
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.util.org.apache.log4j;
using System.Text;
namespace com.alvirel.ee.agent.appagent.kernel.config
{
	public class AgentRequestLogger
	{
		/// <summary>
		/// The logger name is LogContext.DEBUG_SERVICE followed by a further suffix, so this output
		/// can be filtered under that service's log context.
		/// </summary>
		private static readonly dd logger = dd.rr(global::com.alvirel.ee.agent.util.log4j.LogContext.DEBUG_SERVICE + global::com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(4, 847563481, typeof(global::com.alvirel.ee.events.translate.vs), 'Ò'));
		public static void log(string message, pp configRequest, pp configResponse)
		{
			// Each side is checked separately, so xf is never called on a null object and a
			// missing side reaches logString as null.
			AgentRequestLogger.logString(message, (configRequest == null) ? null : configRequest.xf(), (configResponse == null) ? null : configResponse.xf());
		}
		public static void log(string message, pt request, pt response)
		{
			AgentRequestLogger.logString(message, (request == null) ? null : request.ToString(), (response == null) ? null : response.ToString());
		}
		public static void logString(string message, string request, string response)
		{
			StringBuilder stringBuilder = new StringBuilder(global::com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(11L, 1, 1859158205) + message + global::AlviRel.Utils.Wrappers.br.s(6, 14, 0, 1011694027));
			// A null request still gets fixed placeholder text, so the layout of the log entry
			// stays the same when one side is missing.
			if (request != null)
			{
				stringBuilder.Append(request);
			}
			else
			{
				stringBuilder.Append(global::AlviRel.Utils.Wrappers.br.s(3, 25, 11, 1011694006));
			}
			stringBuilder.Append(global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289250453, 'Ú', 0) + message + global::com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 13, 7, 1277669991));
			if (response != null)
			{
				stringBuilder.Append(response);
			}
			else
			{
				stringBuilder.Append(global::AlviRel.Utils.Wrappers.br.s(7, 17, 7, 1011694002));
			}
			stringBuilder.Append(global::AlviRel.Utils.Wrappers.br.s(5, 17, 10, 1011693995));
			// The whole exchange goes out in a single info call, so the request and response stay
			// together in one log entry.
			logger.info(stringBuilder.ToString());
		}
	}
}
