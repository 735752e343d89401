/*
 * Adds hotDisable and hotEnable to the generic operation handling it inherits.
 */
namespace com.alvirel.ee.agent.commonservices.transientoperations
{
    public interface ITransientEventChannel : ITransientEventChannelLanguageSpecific
    {
        void hotDisable();
        void hotEnable();
    }
}
