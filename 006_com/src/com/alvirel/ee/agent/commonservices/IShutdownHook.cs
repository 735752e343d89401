namespace com.alvirel.ee.agent.commonservices
{
	/// <summary>
	/// IEventGenerationService extends this interface, so its flush() belongs to the shutdown path.
	/// </summary>
	public interface IShutdownHook
	{

		// Someone tries to shutdown a service
		void flush();
    }

}
