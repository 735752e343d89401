using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
using TransientOperationRequest = com.alvirel.ee.events.ITransientOperationInfo;
using TransientOperationResponse = com.alvirel.ee.events.TransientEventData;

namespace com.alvirel.ee.agent.commonservices.transientoperations
{
	/// <summary>
	/// Callback interface to add to transient operations response.
	/// </summary>
	public interface ITransientSessionOperationCallback
	{
		/// <summary>
		/// Add the response for the given operations session type.
		/// </summary>
		/// <param name="sessionType"> the type of operations session to add,
		/// may be null if the missing sessionType is unknown (npe safe)
		/// </param>
		/// <param name="eventsToSend">
		/// the response to add such as {@link com.alvirel.ee.events.DefinedInfoPointsTransientResponse} or
		/// {@link com.alvirel.ee.events.TransientBTDiscoveryResponse} </param>
		void addOperationResults(TransientOperationConstants.SESSION_TYPE? sessionType, Collection<TransientOperationResponse> eventsToSend);
	}
}
