using System;

namespace com.alvirel.ee.util.spi
{
	/// <summary>
	/// The HttpResponse interface provides the services of getting status, error message,
	/// stack trce etc after executing the Http Request.
	/// </summary>
	public interface IHttpExecutionResponse
	{
		string getResponseBody();
		byte[] getResponseBytes();
		bool isExceptionHappened();
		string getExceptionMessage();
		/// <summary>
		/// Check isExceptionHappened first; the status code may be meaningless when no response
		/// arrived.
		/// </summary>
		bool isStatusNotOk();
		int getStatusCode();
		object getResponseProtobuf();
		System.Exception getError();
		long getRequestContentLength();
		/// <summary>
		/// True when a connection limit applied to this request.
		/// </summary>
		bool isConnectionLimitActive();
	}
}
