/*
 * Declares reading a URI from an untyped request, given a logger.
 */
using System;

using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet {
	public interface URIExtractor {
		String getUri(ILogger logger, Object request);
	}
}
