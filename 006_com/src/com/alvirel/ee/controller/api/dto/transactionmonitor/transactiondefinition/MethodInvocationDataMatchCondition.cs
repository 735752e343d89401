using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    /// <summary>
    /// Pairs one gatherer config with one StringMatch; a condition matching one of several values
    /// takes one instance per value.
    /// </summary>
    public class MethodInvocationDataMatchCondition : APersistentObject, RalbevelSerializable, Serializable, Auditing
    {
        private const long serialVersionUID = 1L;

        private MethodInvocationDataGathererConfig methodDataGathererConfig;

        private StringMatch match;

        /// <summary>
        /// Cached hash; like the flag below it is not serialized, so a deserialized instance
        /// recomputes it.
        /// </summary>
        [NonSerialized]
        private volatile int hashValue;

        /// <summary>
        /// Whether the hash computation was already done.
        /// </summary>
        [NonSerialized]
        private volatile bool hashValueDetermined;

        /// <summary>
        /// Get an deep copy POJO object.
        /// </summary>
        /// <returns> a deep copy POJO object.
        /// @since 4.3.4.0 </returns>
        public virtual MethodInvocationDataMatchCondition deepCopy()
        {
            MethodInvocationDataMatchCondition wrapper = new MethodInvocationDataMatchCondition();
            StringMatch stringMatch = getMatch();
            if (stringMatch != null)
            {
                wrapper.setMatch(stringMatch.deepCopy());
            }
            MethodInvocationDataGathererConfig gathererConfig = getMethodDataGathererConfig();
            if (gathererConfig != null)
            {
                wrapper.setMethodDataGathererConfig(gathererConfig.deepCopy());
            }
            return wrapper;
        }

        /// <summary>
        /// Configuration for the data to be collected.
        /// </summary>
        public virtual MethodInvocationDataGathererConfig getMethodDataGathererConfig()
        {
            return methodDataGathererConfig;
        }

        public virtual void setMethodDataGathererConfig(MethodInvocationDataGathererConfig methodDataGathererConfig)
        {
            this.methodDataGathererConfig = methodDataGathererConfig;
        }

        /// <summary>
        /// The StringMatch object that will determine if a transaction's method argument or return value matches a rule
        /// tester. For example, if a condition has two string matches to catch an argument that can be one of two values, the
        /// two string matches will be captured by two distinct MethodInvocationDataMatchConditions.
        /// </summary>
        /// <returns>A string match condition for this data</returns>
        public virtual StringMatch getMatch()
        {
            return match;
        }

        public virtual void setMatch(StringMatch match)
        {
            this.match = match;
        }

        /// <summary>
        /// Used to create a duplicate of this condition.
        /// </summary>
        /// <returns> a copy.
        /// @since 4.2.1.0 </returns>
        public override APersistentObject copy()
        {
            // The match is shared with the original, while the gatherer config goes through its
            // own shallow copy().
            MethodInvocationDataMatchCondition it = new MethodInvocationDataMatchCondition();
            it.setMatch(match);
            // Throws NullReferenceException when methodDataGathererConfig is null; deepCopy()
            // tolerates that case.
            it.setMethodDataGathererConfig((MethodInvocationDataGathererConfig)this.methodDataGathererConfig.copy());
            return it;
        }

        /// <summary>
        /// Get cached hash value.
        /// </summary>
        /// <returns> stored hashValue </returns>
        public virtual int getHashValue()
        {
            return hashValue;
        }

        /// <summary>
        /// Set cached hash value.
        /// @since 4.3.4.0 </summary>
        /// <param name="hashValue">
        ///            new hashValue </param>
        public virtual void setHashValue(int hashValue)
        {
            this.hashValue = hashValue;
        }

        /// <summary>
        /// Get whether hash value has already been determined.
        /// </summary>
        /// <returns> True if hash value has already been determined,
        ///         <para>False otherwise.</para> </returns>
        public virtual bool isHashValueDetermined()
        {
            return hashValueDetermined;
        }

        /// <summary>
        /// Set whether hash value has already been determined. Callers can set this value to false if they've added changes that
        /// change the hash value.
        /// @since 4.3.4.0 </summary>
        /// <param name="hashValueDetermined"> new determination state, true if given hash value is cached </param>
        public virtual void setHashValueDetermined(bool hashValueDetermined)
        {
            this.hashValueDetermined = hashValueDetermined;
        }

        /// <summary>
        /// Cached on first call. The hash also depends on the nested config's own cached hash, so
        /// that cache has to be invalidated as well after a change further down.
        /// </summary>
        public override int GetHashCode()
        {
            if (!hashValueDetermined)
            {
                hashValue = HashCodeUtil.calculateHashCode2(this.methodDataGathererConfig, match);
                hashValueDetermined = true;
            }
            return hashValue;
        }

        public override bool Equals(object o)
        {
            bool result = (this == o);
            if (!result && o is MethodInvocationDataMatchCondition)
            {
                MethodInvocationDataMatchCondition other = (MethodInvocationDataMatchCondition)o;
                result = (EqualsUtil.safeCompareObjects(this.methodDataGathererConfig, other.methodDataGathererConfig)
                            && EqualsUtil.safeCompareObjects(this.match, other.match));
            }
            return result;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("MethodInvocationDataMatchCondition");
            sb.Append("{methodDataGathererConfig=").Append(methodDataGathererConfig);
            sb.Append(", match=").Append(match);
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Each non-null part is recorded as change events against a null baseline, so the audit
        /// shows it as newly set; null parts are skipped.
        /// </summary>
        public virtual ADMap<string, object> toAuditMap()
        {
            ADMap<string, object> propMap = new ADTreeMap<string, object>();

            if (match != null)
            {
                ICollection<PropertyChangeEvent> propMatchChanges = AuditHelper.generatePropertyChangeEvents(match, null, match.toAuditMap());
                propMap.put("match", propMatchChanges);
            }
            if (methodDataGathererConfig != null)
            {
                ICollection<PropertyChangeEvent> propConfigChanges = AuditHelper.generatePropertyChangeEvents(methodDataGathererConfig, null, methodDataGathererConfig.toAuditMap());
                propMap.put("methodDataGathererConfig", propConfigChanges);
            }
            return propMap;
        }
    }
}
