/*
 * Servlet variant of the HTTP error code interceptor: it gives the base a URI extractor and a
 * reporter, returns fixed name, description and registry id, and reads the code from the call's
 * first argument.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{
	using FastInterceptorClassRegistry = com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry;

	public class ServletHttpErrorCodeInterceptor : AHttpErrorCodeInterceptor
	{
		  private const string NAME = "com.alvirel.ServletHttpErrorCodeInterceptor";
		  private const string DESCRIPTION = "diag.tx.ServletHttpErrorCode";

		  public ServletHttpErrorCodeInterceptor(ServletURIExtractor uriExtractor, HTTPErrorCodeReporter httpErrorCodeReporter) : base(uriExtractor, httpErrorCodeReporter)
		  {
		  }

		  public override string getName()
		  {
			  return NAME;
		  }

		  public override string getDescription()
		  {
			  return DESCRIPTION;
		  }

		  protected internal override int getErrorCode(object invokedObject, object[] paramValues)
		  {
				// Unboxing needs paramValues[0] to be a boxed int; another type throws
				// InvalidCastException and an empty array throws IndexOutOfRangeException.
				return (int)paramValues[0];
		  }

		  public override int getInterceptorId()
		  {
			return FastInterceptorClassRegistry.getHttpErrorCodeInterceptorId();
		  }

	}
}
