/*
 * Reports an HTTP error code when an intercepted method starts, then closes that report when the
 * method ends. On begin, the subclass supplies the error code, and the request defaults to the
 * invoked object. If the request is non-null, the code, request, URI extractor and payload (null
 * by default) go to HTTPErrorCodeReporter. Begin always returns null as its state. The two
 * overrides at the end ask the interception layer to pass parameters to begin and to call end.
 */
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http
{
	public abstract class AHttpErrorCodeInterceptor : AFastTrackedMethodInterceptor
	{
		private readonly URIExtractor uriExtractor;
		private readonly HTTPErrorCodeReporter httpErrorCodeReporter;

		public AHttpErrorCodeInterceptor(URIExtractor uriExtractor, HTTPErrorCodeReporter httpErrorCodeReporter)
		{
			this.uriExtractor = uriExtractor;
			this.httpErrorCodeReporter = httpErrorCodeReporter;
		}

		public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			// The error code is read before the null-request check, so subclasses compute it even
			// when nothing gets reported.
			int errorCode = getErrorCode(invokedObject, paramValues);
			object request = getRequest(invokedObject, paramValues);
			if (request != null)
			{
				httpErrorCodeReporter.reportHTTPErrorCode(errorCode, request, uriExtractor, getPayload(invokedObject, paramValues));
			}

			return null;
		}

		protected internal abstract int getErrorCode(object invokedObject, object[] paramValues);

		/// <summary>
		/// closeErrorReport runs on every method end, including when begin skipped reporting
		/// because the request was null.
		/// </summary>
		public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, int transformationId)
		{
			httpErrorCodeReporter.closeErrorReport();
		}

		protected internal virtual object getRequest(object invokedObject, object[] paramValues)
		{
			return invokedObject;
		}

		protected internal virtual object getPayload(object invokedObject, object[] paramValues)
		{
			return null;
		}

		public override bool shouldPassParamsToOnMethodBegin()
		{
			return true;
		}

		public override bool shouldCallOnMethodEnd()
		{
			return true;
		}
	}
}
