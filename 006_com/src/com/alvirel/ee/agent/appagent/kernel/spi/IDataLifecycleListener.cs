namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// hotDisable and hotEnable pause and resume sending without tearing down the listener.
	/// IMetricSubscriber inherits both.
	/// </summary>
	public interface IDataLifecycleListener
	{
		/// <summary>
		/// This method is called when the data flow needs to be stopped normally.
		/// Note that the caller is not responsible for calling this method until the
		/// correct time occurs.
		/// </summary>
		void hotDisable();

		/// <summary>
		/// This method is called when the data that needs to be sent should be sent
		/// normally again.
		/// </summary>
		void hotEnable();

	}

}
