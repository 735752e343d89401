/*
 * Predicate deciding whether a string-keyed config payload map matches.
 */
using System;
namespace com.alvirel.apm.appagent.api.debug
{
	public interface IConfigMatcher
	{
	  bool configMatches(com.alvirel.ee.util.csspecific.collections.ADMap<String, Object> payload);
	}
}
