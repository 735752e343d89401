/*
 * Pairs a custom match point rule with a discovery naming configuration; each is optional and set
 * on its own.
 */
using com.alvirel.ee.util.enums;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class MatchCriteria : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private CustomMatchPointDefinition matchRule;

        private DiscoveryNamingConfig namingConfig;


        public virtual CustomMatchPointDefinition getMatchRule()
        {
            return this.matchRule;
        }


        public virtual void setMatchRule(CustomMatchPointDefinition matchRule)
        {
            this.matchRule = matchRule;
        }


        public virtual DiscoveryNamingConfig getNamingConfig()
        {
            return this.namingConfig;
        }


        public virtual void setNamingConfig(DiscoveryNamingConfig namingConfig)
        {
            this.namingConfig = namingConfig;
        }


        public override string ToString()
        {
            // A missing part yields null, which string concatenation writes as empty text, so an
            // unset rule reads as "matchRule=, namingConfig=...".
            return "MatchCriteria{matchRule=" + ((this.matchRule == null) ? null : this.matchRule.ToString()) + ", namingConfig=" + ((this.namingConfig == null) ? null : this.namingConfig.ToString()) + "}";
        }
    }
}
