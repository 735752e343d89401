/*
 * Receives hot disable and hot enable calls, with no arguments or results.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IDataLifecycleListener
    {
        void hotDisable();
        void hotEnable();
    }
}
