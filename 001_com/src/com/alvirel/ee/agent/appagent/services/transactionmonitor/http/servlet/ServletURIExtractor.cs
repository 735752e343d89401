/*
 * Gets a request's URI by passing the request and logger to the language-specific error code
 * interceptor helper.
 */
using AlviRel.Log;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{
	public class ServletURIExtractor : URIExtractor
	{
		public virtual string getUri(ILogger logger, object request)
		{
			return HTTPErrorCodeInterceptorHelperLangSpecific.getUriFromServletResponse(request, logger);
		}
	}
}
