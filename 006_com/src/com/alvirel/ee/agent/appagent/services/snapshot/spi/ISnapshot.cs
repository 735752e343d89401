/*
 * Lets callers attach a string key and value to a snapshot's properties.
 */
using com.alvirel.ee.agent.util.log4j;

namespace com.alvirel.ee.agent.appagent.services.snapshot.spi
{
	public interface ISnapshot
	{
		void addToProperty(string key, string value);
		
	}
}
