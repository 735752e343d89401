/*
 * Rule matcher for Orleans silo entries that returns NO_MATCH for every payload and rule, whatever
 * the definition name or exclude flag.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace AlviRel.Agent.Interceptors.Orleans {
  /// <summary>
  /// Rule matcher for Orleans entries.
  /// </summary>
  internal class OrleansRuleMatcher : IMatchPointRuleMatcher {
    public TransactionMatchType? matchPayLoad(IMatchPointPayload payLoad, IMatchPointRule matchRule,
      string definitionName, bool isExcludeRule) {
      return TransactionMatchType.NO_MATCH;
    }
  }
}
