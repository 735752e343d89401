/*
 * Supplies BizTalk hooks for transaction matching and naming: the matcher reports no match for any
 * payload and rule, and the naming scheme gives every transaction the same fixed name whatever the
 * payload or properties.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Services.TransactionMonitor.BizTalk
{
  using IMatchPointRuleMatcher = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointRuleMatcher;
  using INamingScheme = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.INamingScheme;
  using IMatchPointPayload = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload;
  using TransactionMatchType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMatchType;

  internal class BizTalkMatcher : IMatchPointRuleMatcher
  {
    public TransactionMatchType? matchPayLoad(IMatchPointPayload payLoad, IMatchPointRule matchRule, String definitionName, Boolean isExcludeRule)
    {
      return TransactionMatchType.NO_MATCH;
    }
  }

  class BizTalkNamingScheme : INamingScheme
  {
    /// <summary>
    /// The properties map is not read, so configured naming properties have no effect on the name.
    /// </summary>
    public string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
    {
      return "Biztalk Send";
    }
  }
}
