/*
 * A three-state flag that is true, false or left unspecified, for default trust validation.
 */
namespace com.alvirel.ee.util.httpclient
{
	public enum TrustManagerShouldDoDefaultValidation
	{
		TRUE,
		FALSE,
		UNSPECIFIED
	}

}
