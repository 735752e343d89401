/*
 * Only a public parameterless constructor, with no fields or state.
 */
namespace com.alvirel.ee.agent.util.log4j
{
	public class LoggingEventWrapper
	{
		public LoggingEventWrapper()
		{
		}
	}
}
