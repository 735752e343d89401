/*
 * Declares an internal request type whose only member is a setter taking an HTTP client wrapper.
 */
namespace com.alvirel.ee.rest {
internal class RESTRequest {

	public void setHttpClient(com.alvirel.ee.util.httpclient.SimpleHttpClientWrapper httpClientWrapper) {
	}

}

}
