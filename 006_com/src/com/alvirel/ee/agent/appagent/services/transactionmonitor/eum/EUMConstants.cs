/*
 * Holds the string names used by the end-user monitoring code as one set of shared values. These
 * are a cookie name, a header name, request parameter names, configuration property keys, request
 * attribute names and one agent property key. It also nests an enum of two context initialisation
 * kinds.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
	public class EUMConstants
	{
		public static readonly string LOCATION_COOKIE_NAME = "ADRUM_COOKIE";

		public static readonly string DATA_HEADER_NAME = "ADRUM_DATA";

		public static readonly string DISABLE_EUM_PARAM_NAME = "aditc";

		public static readonly string ENABLE_EUM = "adrum";

		public static readonly string ENABLE_EUM_DEBUG = "adrum_dbg";

		/// <summary>
		/// These keys all share the "ecglobal." prefix, which keeps the end-user monitoring
		/// settings in one group.
		/// </summary>
		public static readonly string ENABLE_EUM_COOKIE = "ecglobal.enable.adrum";

		public static readonly string ENABLE_EUM_USER_AGENT_FILTERING = "ecglobal.enable.adrum.useragent.filter";

		public static readonly string EUM_USER_AGENT_WHITELIST = "ecglobal.eum.useragent.whitelist";

		public static readonly string EUM_APP_KEY = "ecglobal.eum.appkey";

		public static readonly string EUM_BEACON_URL = "ecglobal.eum.beacon.url";

		public static readonly string EUM_ASYNC_JS_URL = "ecglobal.eum.async.js.url";

		public static readonly string EUM_GEO_RESOLVER_URL = "ecglobal.eum.geo.url";

		public static readonly string EUM_SEND_IMAGE_BEACON = "ecglobal.eum.send.image.beacon";
		public static readonly string RESET = "reset";

		/// <summary>
		/// Three attribute names for the script header, start time and script footer.
		/// </summary>
		public static readonly string ATTRIBUTE_JS_HEADER = "ADRUM_JS_HEADER";
		public static readonly string ATTRIBUTE_STARTTIME = "ADRUM_STARTTIME";
		public static readonly string ATTRIBUTE_JS_FOOTER = "ADRUM_JS_FOOTER";

		public static readonly string ALWAYS_ADD_EUM_METADATA_IN_HTTP_HEADERS = "agent.always.inject.adrum.metadata.in.http.header";

		public enum ContextInitType
		{
			SERVLET,
			GRAILS
		}
	}

}
