/*
 * Transient event channel that can also be switched off and on while running.
 */
namespace com.alvirel.ee.agent.commonservices.transientoperations
{
	public interface ITransientEventChannel : ITransientEventChannelLanguageSpecific
	{
		void hotDisable();

		void hotEnable();
	}
}
