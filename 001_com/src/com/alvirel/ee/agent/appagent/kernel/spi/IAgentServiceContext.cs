/*
 * Extends IServiceContext with accessors for the Instrumentation wrapper and the IEventHandler.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.spi.data;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IAgentServiceContext : IServiceContext
    {
        Instrumentation getInstrumentation();

        IEventHandler getEventHandler();
    }
}
