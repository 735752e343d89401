/*
 * Wraps one custom match point definition as a transformation rule context and carries two mutable
 * boolean settings with it: whether the rule marks a service endpoint and whether its business
 * transaction is transient. Both settings live in the flags holder. Equality and hashing depend
 * only on the wrapped definition. So two contexts built from the same definition compare equal
 * even when their settings differ, and one is interchangeable with the other as a key.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.transaction
{
    public class POJOMatchRuleContext : ITransformationRuleContext
    {
        private CustomMatchPointDefinition pojoMatchRule;
        private l flags = new l();
        
        public POJOMatchRuleContext(CustomMatchPointDefinition pojoMatchRule) {
            this.pojoMatchRule = pojoMatchRule;
        }
        
        public virtual bool isServiceEndPoint() {
            return this.flags.f;
        }
        
        public virtual void setServiceEndPoint(bool serviceEndPoint) {
            this.flags.f = serviceEndPoint;
        }
        
        public virtual CustomMatchPointDefinition getTransaction() {
            return this.pojoMatchRule;
        }
        
        public virtual bool isTransientBT() {
            return this.flags.u;
        }
        
        public virtual void setTransientBT(bool transientBT) {
            this.flags.u = transientBT;
        }
        
        /// <summary>
        /// Uses only the wrapped rule so the hash agrees with Equals. A null rule gives 17;
        /// otherwise the result is 37 * 17 + rule hash, that is 629 + rule hash.
        /// </summary>
        public override int GetHashCode() {
            int a = 17;
            if (this.pojoMatchRule != null) {
                a = 37 * a + this.pojoMatchRule.GetHashCode();
            }
            return a;
        }
        
        /// <summary>
        /// The two boolean settings are ignored here. A context holding a null rule equals only
        /// another context whose rule is also null.
        /// </summary>
        public override bool Equals(object o) {
            if ((object)this == o) {
                return true;
            }
            if (o is POJOMatchRuleContext) {
                CustomMatchPointDefinition transaction = ((POJOMatchRuleContext)o).getTransaction();
                if (this.pojoMatchRule != null) {
                    return this.pojoMatchRule.Equals(transaction);
                }
                return transaction == null;
            }
            else {
                return false;
            }
        }

        internal sealed class MethodMatch {
            internal POJOMethodDefinition methodDefinition;
            internal bool enabled;
            internal string name;

            internal MethodMatch() {
            }
        }
    }
}
