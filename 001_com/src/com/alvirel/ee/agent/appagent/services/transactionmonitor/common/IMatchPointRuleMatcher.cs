/*
 * Declares matching of one payload against one match-point rule for a named definition.
 */
using System;

using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface IMatchPointRuleMatcher {
		/// <summary>
		/// The result is a nullable TransactionMatchType; isExcludeRule marks the rule as an
		/// exclusion.
		/// </summary>
		TransactionMatchType? matchPayLoad(IMatchPointPayload payLoad, IMatchPointRule matchRule, String definitionName, bool isExcludeRule);
	}
}
