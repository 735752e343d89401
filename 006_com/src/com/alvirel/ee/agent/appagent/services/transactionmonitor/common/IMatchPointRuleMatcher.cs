using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Interface for detection of BT on match point entry != BT creation
	/// </summary>
	public interface IMatchPointRuleMatcher
	{
		/// <summary>
		/// Interface for detection of BT creation
		/// </summary>
		/// <param name="payLoad"> </param>
		/// <param name="matchRule"> </param>
		/// <param name="definitionName">Definition that matched</param>
		/// <returns> true if payLoad matched the constraints and creation of BT is required </returns>
		System.Boolean matchPayLoad(IMatchPointPayload payLoad, IMatchPointRule matchRule, System.String definitionName, System.Boolean isExcludeRule);
	}
}
