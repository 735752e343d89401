/*
 * Registers or removes a leaking-object ID; both calls return a bool.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi
{
    public interface ILeakManager
    {
        bool registerLeakingObject(long addId);

        bool removeIfLeakObject(long addId);
    }
}
