using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config
{
	/// <summary>
	/// Interface that defines the contract for a named scheme. Concrete implementation
	/// of this interface provide the means for constructing the transaction name that
	/// will appear on the controller for consumption by its users.
	/// Additionally, there is nothing that limits any concrete implementation from use with
	/// the integrations API transaction discovery scheme, that is GENERIC, if the transaction
	/// details in the `properties' parameter is the same as the transaction details of the request
	/// information for the given IMatchPointPayload
	/// </summary>
	public interface INamingScheme
	{
		/// <summary>
		/// Builds the transaction name shown on the controller from the payload and a property map.
		/// An implementation can also serve the GENERIC integrations API scheme when the map holds
		/// the same transaction details as the payload's request information.
		/// </summary>
		System.String getName(IMatchPointPayload matchPointPayload, ADMap<System.String, System.String> properties);
	}
}
