/*
 * Lists ways of choosing URI segments: full, last N, first N, or numbered.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming {
	public enum URISegmentScheme {
		FULL,
		LAST_N_SEGMENTS,
		FIRST_N_SEGMENTS,
		SEGMENT_NUMBERS
	}
}
