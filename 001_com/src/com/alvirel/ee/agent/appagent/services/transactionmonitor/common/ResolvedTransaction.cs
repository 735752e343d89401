/*
 * Holds the result of matching a transaction against custom match-point rules: the set of matching
 * rule definitions given at construction, a set of matching names, the one definition chosen as
 * the match, and a lockdown-override flag. Choosing a definition through
 * setMatchedCustomMatchPointDefinition also recomputes the flag from that definition's rule. A
 * later setBtLockdownOverriden call therefore replaces that value, and an earlier one is lost.
 * ToString shows the names set and the rule names for diagnostics.
 */
using System;
using System.Linq;
using System.Text;

using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ResolvedTransaction
    {
        private ADHashSet<CustomMatchPointDefinition> matchingCustomRules;
        private ADHashSet<string> matchingNames;
        private CustomMatchPointDefinition customMatchPointDef;
        private bool btLockdownOverriden;

        /// <summary>
        /// Leaves the rule set null, which ToString reports as no transaction resolved.
        /// </summary>
        public ResolvedTransaction(){
            
        }

        public ResolvedTransaction(ADHashSet<CustomMatchPointDefinition> matchingCustomRules)
        {
            this.matchingCustomRules = matchingCustomRules;
        }

        public virtual ADHashSet<CustomMatchPointDefinition> getMatchingCustomRules()
        {
            return this.matchingCustomRules;
        }

        public virtual ADHashSet<string> getMatchingNames()
        {
            return this.matchingNames;
        }

        public virtual void setMatchingNames(ADHashSet<string> matchingNames)
        {
            this.matchingNames = matchingNames;
        }

        public virtual void setBtLockdownOverriden(bool btLockdownOverriden)
        {
            this.btLockdownOverriden = btLockdownOverriden;
        }

        public virtual bool isBtLockdownOverriden()
        {
            return this.btLockdownOverriden;
        }

        public override string ToString()
        {
            StringBuilder bTs = new StringBuilder();
            // A null rule set is reported by the text below, while an empty set yields empty
            // brackets.
            if ((this.matchingCustomRules) != null)
            {
                foreach (CustomMatchPointDefinition bt in matchingCustomRules)
                {
                    bTs.Append(bt.getName());
                    if (this.matchingCustomRules.Count > 1)
                    {
                        bTs.Append(",");
                    }
                }
            }
            else
            {
                bTs.Append("No Transaction resolved");
            }

            // matchingNames is formatted with its own ToString, and a null set gives an empty
            // bracket pair.
            return String.Format("Resolved Transaction\n   matchingNames=[{0}]\n   CustomMatchPointDefinition(s)=[{1}]", matchingNames
                , bTs.ToString());
        }

        public virtual void setMatchedCustomMatchPointDefinition(CustomMatchPointDefinition def)
        {
            this.customMatchPointDef = def;
            // def must not be null. With no match point rule the flag becomes false, otherwise it
            // copies that rule's override-lockdown setting.
            this.btLockdownOverriden = def.getMatchPointRule() != null ? def.getMatchPointRule().isOverrideLockdown() : false;
        }

        public virtual CustomMatchPointDefinition getMatchedCustomMatchPointDefinition()
        {
            return this.customMatchPointDef;
        }
    }
}
