/*
 * Time units for the agent scheduler, from minutes down to microseconds.
 */
namespace com.alvirel.ee.util.spi
{
	public enum AgentTimeUnit
	{
		MINUTES,
		SECONDS,
		MILLISECONDS,
		MICROSECONDS
	}

}
