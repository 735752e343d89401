/*
 * Lets callers add a string key and value to the snapshot's properties.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.spi
{
    public interface ISnapshot
    {
        void addToProperty(string key, string value);
    }
}
