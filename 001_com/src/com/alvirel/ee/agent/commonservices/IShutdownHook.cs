/*
 * Shutdown contract with one flush method that takes no arguments and returns nothing.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.commonservices
{
    public interface IShutdownHook
    {
        void flush();
    }
}
