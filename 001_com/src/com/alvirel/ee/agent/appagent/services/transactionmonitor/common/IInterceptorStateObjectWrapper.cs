namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	/// <summary>
	/// Holds an interceptor state object behind a wrapper, so it can be read or replaced later.
	/// </summary>
	public interface IInterceptorStateObjectWrapper {
		/// <summary>
		/// get wrapped stateObject
		/// </summary>
		object getWrappedStateObject();
		/// <summary>
		/// set wrapped stateObject
		/// </summary>
		void setWrappedStateObject(object wrappedStateObject);
	}
}
