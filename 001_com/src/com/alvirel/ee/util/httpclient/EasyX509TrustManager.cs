/*
 * Defines only the property name that forces default SSL certificate validation; the class has no
 * behavior.
 */
using System.Runtime.CompilerServices;


namespace com.alvirel.ee.util.httpclient
{
	public class EasyX509TrustManager
	{
		public const string FORCE_DEFAULT_CERTIFICATE_VALIDATION_PROP_NAME = "alvirel.force.default.ssl.certificate.validation";
		public EasyX509TrustManager()
		{
		}
	}
}
