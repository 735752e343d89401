/*
 * Says whether to log an object that is still alive, and the text to log.
 */
using System;
namespace com.alvirel.ee.agent.util
{
	public interface IMonitoredObject
	{
		System.Boolean shouldLogIfStillAlive();

		System.String getLogStringIfStillAlive();
	}
}
