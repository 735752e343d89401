/*
 * Carries one configuration entry: an SLA, a snapshot collection policy, request thresholds, an
 * EUM flag, two injection rule ids and three id arrays. The three constructors each fill a
 * different subset and leave the rest at their defaults. Every accessor stores or returns its
 * value directly. ToString prints only the request thresholds and the data gatherer ids.
 */
using com.alvirel.ee.util.collections;
using System.Text;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.rest.controller.request
{
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;

    public class BTConfiguration : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private SLA sla;
        private SnapshotCollectionPolicy policy;
        /// <summary>
        /// The three long[] fields start as null. A setter keeps the caller's array, so later
        /// changes to that array are seen here.
        /// </summary>
        private long[] dataGathererIds;
        private BTRequestThresholds requestThresholds;
        /// <summary>
        /// False unless setEnabledForEUM is called; no constructor sets it.
        /// </summary>
        private bool enabledForEUM;
        private long[] asyncTransactionConfigIds;
        private long[] originatingNodesIdsInDevMode;
        //IHM
        private long headerInjectionRuleId;
        /// <summary>
        /// Both injection rule ids stay 0 until their setters run, since no constructor sets them.
        /// </summary>
        private long footerInjectionRuleId;

        /// <summary>
        /// Fills only the SLA, the policy and the data gatherer ids; the thresholds stay null and
        /// the flag stays false.
        /// </summary>
        public BTConfiguration(SLA sla, SnapshotCollectionPolicy policy, long[] dataGathererIds)
        {
            this.sla = sla;
            this.policy = policy;
            this.dataGathererIds = dataGathererIds;
        }

        public BTConfiguration()
        {
        }

        /// <summary>
        /// Sets only the request thresholds, leaving sla, policy and all three arrays null.
        /// </summary>
        public BTConfiguration(BTRequestThresholds btRequestThresholds)
        {
            this.requestThresholds = btRequestThresholds;
        }

        public virtual SLA getSla()
        {
            return this.sla;
        }

        public virtual void setSla(SLA sla)
        {
            this.sla = sla;
        }

        public virtual SnapshotCollectionPolicy getPolicy()
        {
            return this.policy;
        }

        public virtual void setPolicy(SnapshotCollectionPolicy policy)
        {
            this.policy = policy;
        }

        public virtual long[] getDataGathererIds()
        {
            return this.dataGathererIds;
        }

        public virtual void setDataGathererIds(long[] dataGathererIds)
        {
            this.dataGathererIds = dataGathererIds;
        }

        public virtual BTRequestThresholds getRequestThresholds()
        {
            return requestThresholds;
        }

        public virtual void setRequestThresholds(BTRequestThresholds requestThresholds)
        {
            this.requestThresholds = requestThresholds;
        }

        /// <summary>
        /// Getter in the is-prefix form, paired with setEnabledForEUM.
        /// </summary>
        public virtual bool isEnabledForEUM()
        {
            return enabledForEUM;
        }

        public virtual void setEnabledForEUM(bool enabledForEUM)
        {
            this.enabledForEUM = enabledForEUM;
        }

        public virtual long getHeaderInjectionRuleId()
        {
            return headerInjectionRuleId;
        }

        public virtual void setHeaderInjectionRuleId(long headerInjectionRuleId)
        {
            this.headerInjectionRuleId = headerInjectionRuleId;
        }

        // IHM
        public virtual long getFooterInjectionRuleId()
        {
            return footerInjectionRuleId;
        }

        public virtual void setFooterInjectionRuleId(long footerInjectionRuleId)
        {
            this.footerInjectionRuleId = footerInjectionRuleId;
        }

        public virtual long[] getAsyncTransactionConfigIds()
        {
            return asyncTransactionConfigIds;
        }

        public virtual void setAsyncTransactionConfigIds(long[] asyncTransactionConfigIds)
        {
            this.asyncTransactionConfigIds = asyncTransactionConfigIds;
        }

        /// <summary>
        /// Returns the stored array, not a copy, so writes into it change this configuration.
        /// </summary>
        public virtual long[] getOriginatingNodesIdsInDevMode()
        {
            return originatingNodesIdsInDevMode;
        }

        public virtual void setOriginatingNodesIdsInDevMode(long[] originatingNodesIdsInDevMode)
        {
            this.originatingNodesIdsInDevMode = originatingNodesIdsInDevMode;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Only two fields appear in the text: the thresholds through their own ToString, and
            // the gatherer ids through CollectionHelper.longArrayToString. A null
            // requestThresholds adds nothing to the StringBuilder.
            sb.Append("RT: ").Append(requestThresholds).Append(", GIDs: ").Append(CollectionHelper.longArrayToString(dataGathererIds));
            return sb.ToString();
        }
    }
}
