using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.mutable;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Interface for resolving the name to use for a BT which is discovered and registered
	/// using a particular IMatchPointRule.
	/// 
	/// At present the responsibilities of this interface include computing
	/// a BT's name from an instance of IMatchPointPayload
	/// </summary>
	public interface IMatchPointNameResolver
	{
		/// <summary>
		/// Compute and return the name for a match point entry invocation ..
		/// </summary>
		/// <param name="payLoad"> the request info </param>
		/// <param name="matchRule"> the HTTP Constraint rule that was matched. this includes all the BT creation rules </param>
		/// <param name="definitionName">Definition that matched</param>
		/// <param name="shouldDeferIdentification">Notify if it is deferred identification.</param>
		/// <returns> the name of the BT </returns>
		System.String getNameForMatchingPayload(IMatchPointPayload payLoad, IMatchPointRule matchRule, System.String definitionName, ADBoolean shouldDeferIdentification);
	}
}
