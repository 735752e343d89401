namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Fired once GlassFish is ready to serve requests; nothing is passed in.
	/// </summary>
	public interface IGlassfishLifecycleEventListener
	{
		/// <summary>
		/// This is invoked when GlassFish is ready to start serving requests..
		/// </summary>
		void onReady();
	}
}
