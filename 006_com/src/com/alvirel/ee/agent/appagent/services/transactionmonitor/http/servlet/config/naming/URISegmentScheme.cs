namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
	/// <summary>
	/// Defines schemes for selecting segments from a URI to form the name of an entry point
	/// </summary>
	public enum URISegmentScheme
	{
		/// <summary>
		/// FULL uses the whole URI. The other schemes select segments.
		/// </summary>
		FULL,
		LAST_N_SEGMENTS,
		FIRST_N_SEGMENTS,
		SEGMENT_NUMBERS
	}
}
