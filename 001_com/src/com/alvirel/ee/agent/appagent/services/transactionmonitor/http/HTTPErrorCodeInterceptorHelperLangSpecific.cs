/*
 * Finds the URI behind a response object by reading its "Request" field through reflection and
 * handing it to RequestReflector. Returns null when no request can be read.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http
{
	public class HTTPErrorCodeInterceptorHelperLangSpecific
	{
		internal static string getUriFromServletResponse(object servletResponse, ILogger logger)
		{
			// Guarding on IsTraceEnabled avoids building the interpolated message when tracing is
			// off.
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Getting URI; response object type is {servletResponse?.GetType().ToString()}");
			}
			object request = getRequestFromResponse(servletResponse);
			if (request != null)
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"Request type is {request.GetType()}");
				}
				return RequestReflector.getInstance().getURI(request);
			}

			return null;
		}

		private static object getRequestFromResponse(object response)
		{
			// Any exception from the reflective read becomes null, which getUriFromServletResponse
			// turns into a null URI.
			try
			{
				return ReflectionUtility.getField(response, "Request");
			}
			catch (System.Exception)
			{
				return null;
			}
		}
	}
}
