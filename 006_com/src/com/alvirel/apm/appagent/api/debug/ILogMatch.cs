/*
 * Predicate over a log entry's level, message and stack trace.
 */
using System;
namespace com.alvirel.apm.appagent.api.debug
{
	public interface ILogMatch
	{
	  bool matches(String logLevel, String message, String stackTrace);
	}
}
