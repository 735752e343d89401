/*
 * Service context that adds the Instrumentation wrapper and the event handler.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	public interface IAgentServiceContext : IServiceContext
	{
		Instrumentation getInstrumentation();
		IEventHandler getEventHandler();
	}
}
