/*
 * Immutable pairing of a POCO match rule with its numeric ID and a flag saying whether it defines
 * a service endpoint, all fixed at construction.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco;

namespace AlviRel.Agent.InstrumentationConfiguration
{
    internal class POCOBasedRuleConfig
    {
        public POCOMatchRule Rule { get; }
        public bool IsServiceEndpoint { get; }

        public long Id { get; }

        public POCOBasedRuleConfig(POCOMatchRule rule, bool isServiceEndpoint, long id)
        {
            this.Rule = rule;
            this.IsServiceEndpoint = isServiceEndpoint;
            this.Id = id;
        }
    }
}
