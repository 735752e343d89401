using System.Collections.Generic;
namespace com.alvirel.ee.agent.commonservices.transientoperations
{
	/// <summary>
	/// Event channel for transient operations for a session of type SESSION_TYPE
	/// </summary>
	public interface ITransientEventChannelLanguageSpecific
	{
		/// <summary>
		/// Handle the transient operations
		/// <typeparam name="T"> the type of transient operation to handle
		/// </typeparam>
		/// </summary>
		void handleOperations<T>(IList<T> operations) where T : com.alvirel.ee.events.ITransientOperationInfo;
	}
}
