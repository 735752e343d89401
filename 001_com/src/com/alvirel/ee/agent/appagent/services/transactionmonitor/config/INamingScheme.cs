/*
 * Declares a naming scheme that builds a name from a match-point payload and a string-to-string
 * property map.
 */
using System;

using com.alvirel.ee.util.csspecific.collections;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config {
   
	public interface INamingScheme {
		String getName(IMatchPointPayload matchPointPayload, ADMap<String, String> properties);
	}
}
