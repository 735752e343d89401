/*
 * Decides whether a business transaction was flagged as a background task by its custom match
 * rule.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.enums;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public class AgentBusinessTransactionUtil
	{
		/// <summary>
		/// Returns true only when the entry point type is POJO or POCO, a custom match point rule
		/// exists, and its inner rule, cast to POJOMatchRule, is non-null and reports
		/// isBackgroundTask. Every other case, including a null entry point type, gives false.
		/// </summary>
		public static bool isMarkedBackgroundByRule(AgentBusinessTransaction agentBusinessTransaction)
		{
			string entryPointType = agentBusinessTransaction.getEntryPointType();
			if (entryPointType != null)
			{
                if (entryPointType.Equals(TransactionEntryPointTypeString.POJO) || entryPointType.Equals(TransactionEntryPointTypeString.POCO))
				{
					if (agentBusinessTransaction.getCustomMatchPointRule() != null)
					{
						POJOMatchRule pojoMatchRule = (POJOMatchRule) agentBusinessTransaction.getCustomMatchPointRule().getMatchPointRule();
						if (pojoMatchRule != null && pojoMatchRule.isBackgroundTask())
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
