/*
 * Predicate over a transient config object, typed only as Object.
 */
using System;
namespace com.alvirel.apm.appagent.api.debug
{
	public interface ITransientConfigMatcher
	{
	  bool configMatches(Object btDiscoveryConfig);
	}
}
