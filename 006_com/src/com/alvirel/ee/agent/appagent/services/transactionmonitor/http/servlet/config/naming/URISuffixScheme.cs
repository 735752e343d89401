namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
	/// <summary>
	/// Defines schemes for obtaining elements of an HTTP request for appending with matched URI segments
	/// </summary>
	public enum URISuffixScheme
	{
		/// <summary>
		/// Sources that can be appended to the matched URI segments when naming an entry point.
		/// </summary>
		URI_SEGMENT_NUMBER,
		PARAM_VALUE,
		HEADER_VALUE,
		COOKIE_VALUE,
		METHOD,
		REMOTE_USER,
		LAST_N_SEGMENTS,
		FIRST_N_SEGMENTS,
		REMOTE_HOST,
		REMOTE_ADDR,
		ATTRIBUTE,
		SESSION_KEY,
		CUSTOM_EXPRESSION
	}
}
