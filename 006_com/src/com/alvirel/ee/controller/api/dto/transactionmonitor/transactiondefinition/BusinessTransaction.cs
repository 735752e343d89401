/*
 * Holds one business transaction definition as a data object: its identity fields, its match
 * criteria and configuration, and flags and id arrays that other code reads and writes through
 * plain getters and setters. Identity rests on four values, which Equals and GetHashCode both use
 * and nothing else: the internal name, the obsolete entry point enum, the entry point string and
 * the component id. The entry point is kept in two forms. Setting the string also fills the enum
 * when the string names a legacy type, and reading the string falls back to the enum when no
 * string was set. A static helper builds the display name of a component's catch-all transaction.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    /// <summary>
    /// The id, name and application id that ToString prints come from the base type through getId,
    /// getName and getApplicationId.
    /// </summary>
    public class BusinessTransaction : ABusinessTransactionObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        public const string DEFAULT_TRANSACTION_NAME = "_ALVIREL_DEFAULT_TX_";
        /// <summary>
        /// Returned by getDefaultPrettyNameForComponent when no component name is given; the prefix
        /// below is this text followed by a separator.
        /// </summary>
        public const string OVERFLOW_BT_NAME = "All Other Traffic";
        public const string DEFAULT_TRANSACTION_PRETTY_NAME_PREFIX = "All Other Traffic - ";
        /// <summary>
        /// Only legacy type strings are mirrored into this enum, so after a non-legacy string it
        /// stays null or keeps its earlier value.
        /// </summary>
        [Obsolete]
        private Nullable<TransactionEntryPointType> entryPointType;
        private string internalName;
        private long componentId;

        private string applicationComponentName;
        private bool excluded;
        private MatchCriteria matchCriteria;
        /// <summary>
        /// The accessors store and return the same array reference, so a caller that changes the
        /// array changes this object; the same holds for async2ConfigurationIds.
        /// </summary>
        private long[] dataGathererConfigIds;
        private DateTime createdOn;
        private bool background;
        private BusinessTransactionConfiguration configuration;
        private bool analyticsDataCollectionEnabled;
        private long[] async2ConfigurationIds;
        private bool permanent;
        private long createdNodeId;
        private bool discovered;
        private string entryPointTypeString;
        private bool enabledForEUM;
        private Nullable<EumAutoEnablePossibleType> eumAutoEnablePossible;
        private string ruleId;
        private bool btRuleMappingEnabled;
        public virtual string getRuleId()
        {
            return this.ruleId;
        }
        public virtual void setRuleId(string ruleId)
        {
            this.ruleId = ruleId;
        }
        public virtual bool isBtRuleMappingEnabled()
        {
            return this.btRuleMappingEnabled;
        }
        public virtual void setBtRuleMappingEnabled(bool btRuleMappingEnabled)
        {
            this.btRuleMappingEnabled = btRuleMappingEnabled;
        }

        /// <summary>
        /// Leaves every field at its default, including a null internalName, which must be set
        /// before Equals or GetHashCode is called.
        /// </summary>
        public BusinessTransaction()
        {
        }

        /// <summary>
        /// Both value constructors pass the entry point string through setEntryPointTypeString
        /// instead of assigning it, so a legacy string also fills the enum.
        /// </summary>
        public BusinessTransaction(string internalName, string entryPointTypeString, long componentId)
        {
            this.internalName = internalName;
            this.componentId = componentId;
            this.permanent = false;
            this.setEntryPointTypeString(entryPointTypeString);
        }

        /// <summary>
        /// Same as the constructor above but lets the caller choose permanent, which the shorter
        /// one sets to false.
        /// </summary>
        public BusinessTransaction(string internalName, string entryPointTypeString, long componentId, bool bPermanent)
        {
            this.internalName = internalName;
            this.componentId = componentId;
            this.permanent = bPermanent;
            this.setEntryPointTypeString(entryPointTypeString);
        }

        public virtual long getComponentId()
        {
            return this.componentId;
        }

        public virtual void setComponentId(long componentId)
        {
            this.componentId = componentId;
        }

        public virtual Nullable<TransactionEntryPointType> getEntryPointType()
        {
            return this.entryPointType;
        }

        public virtual void setEntryPointType(Nullable<TransactionEntryPointType> entryPointType)
        {
            this.entryPointType = entryPointType;
        }

        /// <summary>
        /// Prefers the stored string. Only when it is null and the enum has a value is the enum
        /// converted to its string form, so objects that only had the enum set still report a
        /// string; with neither set it returns null.
        /// </summary>
        public virtual string getEntryPointTypeString()
        {
            if (this.entryPointTypeString == null && this.entryPointType.HasValue)
            {
                return TransactionEntryPointTypeStringHelper.getString(this.entryPointType);
            }
            return this.entryPointTypeString;
        }

        /// <summary>
        /// The legacy check runs first so that the enum matches the string; a non-legacy string
        /// leaves the enum untouched, and the string itself is stored in every case.
        /// </summary>
        public virtual void setEntryPointTypeString(string entryPointTypeString)
        {
            if (TransactionEntryPointTypeHelper.isLegacyType(entryPointTypeString))
            {
                this.entryPointType = TransactionEntryPointTypeStringHelper.getEnum(entryPointTypeString);
            }
            this.entryPointTypeString = entryPointTypeString; 
        }

        public virtual MatchCriteria getMatchCriteria()
        {
            return this.matchCriteria;
        }

        public virtual void setMatchCriteria(MatchCriteria matchCriteria)
        {
            this.matchCriteria = matchCriteria;
        }

        public virtual string getInternalName()
        {
            return this.internalName;
        }

        public virtual void setInternalName(string internalName)
        {
            this.internalName = internalName;
        }

        /// <summary>
        /// Only internalName, entryPointType, entryPointTypeString and componentId are compared.
        /// Two objects with different ids, names or configurations are therefore equal when those
        /// four match. internalName on this object is dereferenced directly.
        /// </summary>
        public override bool Equals(object o)
        {
            BusinessTransaction businessTransaction = o as BusinessTransaction;
            if (businessTransaction == null)
            {
                return false;
            }
            if (!this.internalName.Equals(businessTransaction.getInternalName()))
            {
                return false;
            }
            // Lifted nullable comparison: two empty values count as equal, and an empty value
            // never equals a set one.
            if (this.entryPointType != businessTransaction.getEntryPointType())
            {
                return false;
            }
            // Null-safe string comparison. It reads the other object's field, not its getter, so
            // the enum fallback in getEntryPointTypeString plays no part here.
            if (this.entryPointTypeString != null ? !this.entryPointTypeString.Equals(businessTransaction.entryPointTypeString) : businessTransaction.entryPointTypeString != null)
            {
                return false;
            }
            if (this.componentId != businessTransaction.getComponentId())
            {
                return false;
            }
            return true;
        }

        public virtual long[] getDataGathererConfigIds()
        {
            return this.dataGathererConfigIds;
        }

        public virtual void setDataGathererConfigIds(long[] dataGathererConfigIds)
        {
            this.dataGathererConfigIds = dataGathererConfigIds;
        }

        public virtual long[] getAsync2ConfigurationIds()
        {
            return this.async2ConfigurationIds;
        }

        public virtual void setAsync2ConfigurationIds(long[] async2ConfigurationIds)
        {
            this.async2ConfigurationIds = async2ConfigurationIds;
        }

        public virtual bool isPermanent()
        {
            return this.permanent;
        }

        public virtual void setPermanent(bool bPermanent)
        {
            this.permanent = bPermanent;
        }

        /// <summary>
        /// Hashes the same four fields as Equals, so equal objects hash alike. It starts at 17 and
        /// folds in each field with a multiplier of 37. An empty entryPointType and a null string
        /// each contribute 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = 37 * hash + this.internalName.GetHashCode();
            hash = 37 * hash + this.entryPointType.GetHashCode();
            hash = 37 * hash + (this.entryPointTypeString != null ? this.entryPointTypeString.GetHashCode() : 0);
            // componentId is already a long, so the conversion leaves it unchanged and this is its
            // plain long hash.
            hash = 37 * hash + Convert.ToInt64(this.componentId).GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            // string.Concat over an object array writes null entries as empty text, so a missing
            // match criteria or configuration leaves its label empty. excluded, permanent,
            // discovered, ruleId, btRuleMappingEnabled and both id arrays are not printed.
            return string.Concat(new object[]
            {
                "BusinessTransaction{id=",
                this.getId(),
                ", name=",
                this.getName(),
                ", entryPointType=",
                this.entryPointType.HasValue ? EnumHelper.getName<TransactionEntryPointType>((int)this.entryPointType.Value, this.entryPointType) : "null",
                ", entryPointTypeString=",
                this.entryPointTypeString,
                ", internalName=",
                this.internalName,
                ", componentId=",
                this.componentId,
                " ,applicationId=",
                this.getApplicationId(),
                ", applicationComponentName=",
                this.applicationComponentName,
                ", matchCriteria=",
                (this.matchCriteria == null) ? null : this.matchCriteria.ToString(),
                ", createdOn=",
                this.createdOn,
                ", background=",
                this.background,
                ", analyticsDataCollectionEnabled=",
                this.analyticsDataCollectionEnabled,
                ", configuration=",
                (this.configuration == null) ? null : this.configuration.ToString(),
                ", createdNodeId=",
                this.createdNodeId,
                ", enabledForEUM=",
                this.enabledForEUM,
                ", eumAutoEnablePossible=",
                this.eumAutoEnablePossible,
                "}"
            });
        }

        public virtual DateTime getCreatedOn()
        {
            return this.createdOn;
        }

        public virtual void setCreatedOn(DateTime createdOn)
        {
            this.createdOn = createdOn;
        }

        public virtual bool isBackground()
        {
            return this.background;
        }

        public virtual void setBackground(bool background)
        {
            this.background = background;
        }

        public virtual BusinessTransactionConfiguration getConfiguration()
        {
            return this.configuration;
        }

        public virtual void setConfiguration(BusinessTransactionConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public virtual void setCreatedNodeId(long createdNodeId)
        {
            this.createdNodeId = createdNodeId;
        }

        public virtual long getCreatedNodeId()
        {
            return this.createdNodeId;
        }

        public virtual string getApplicationComponentName()
        {
            return this.applicationComponentName;
        }

        public virtual void setApplicationComponentName(string applicationComponentName)
        {
            this.applicationComponentName = applicationComponentName;
        }

        public virtual bool isExcluded()
        {
            return this.excluded;
        }

        public virtual void setExcluded(bool excluded)
        {
            this.excluded = excluded;
        }

        public virtual bool isEnabledForEUM()
        {
            return this.enabledForEUM;
        }

        public virtual void setEnabledForEUM(bool enabledForEUM)
        {
            this.enabledForEUM = enabledForEUM;
        }

        public virtual Nullable<EumAutoEnablePossibleType> getEumAutoEnablePossible()
        {
            return this.eumAutoEnablePossible;
        }

        public virtual void setEumAutoEnablePossible(Nullable<EumAutoEnablePossibleType> eumAutoEnablePossible)
        {
            this.eumAutoEnablePossible = eumAutoEnablePossible;
        }

        public virtual bool isAnalyticsDataCollectionEnabled()
        {
            return this.analyticsDataCollectionEnabled;
        }

        public virtual void setAnalyticsDataCollectionEnabled(bool analyticsDataCollectionEnabled)
        {
            this.analyticsDataCollectionEnabled = analyticsDataCollectionEnabled;
        }

        public virtual bool isDiscovered()
        {
            return discovered;
        }

        public virtual void setDiscovered(bool discovered)
        {
            this.discovered = discovered;
        }

        /// <summary>
        /// For "orders" this returns "All Other Traffic - orders"; a null or empty name gives just
        /// "All Other Traffic".
        /// </summary>
        public static string getDefaultPrettyNameForComponent(string componentName)
        {
            if (componentName != null && !"".Equals(componentName))
            {
                return BusinessTransaction.DEFAULT_TRANSACTION_PRETTY_NAME_PREFIX + componentName;
            }
            return BusinessTransaction.OVERFLOW_BT_NAME;
        }
    }
}
