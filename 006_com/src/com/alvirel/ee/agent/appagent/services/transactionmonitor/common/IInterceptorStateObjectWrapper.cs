using System;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// This interface is used for cross-tier work when MatchPointExitCallInterceptorLVC
    /// needs to save state across different BTs. In order for this to be done correctly
    /// the state object must be configured with the correct execution context. This
    /// interface defines the getters and setters to do this wrapping so that the correct
    /// context and information is put into the state object.
    /// </summary>
	public interface IInterceptorStateObjectWrapper
	{
		/// <summary>
		/// Returns the last wrapped state object set. Cross-BT exit call state depends on it
		/// carrying the right execution context.
		/// </summary>
		System.Object getWrappedStateObject();

		/// <summary>
		/// Set the wrapped object before the state is read from another BT.
		/// </summary>
		void setWrappedStateObject(System.Object wrappedStateObject);
	}
}
