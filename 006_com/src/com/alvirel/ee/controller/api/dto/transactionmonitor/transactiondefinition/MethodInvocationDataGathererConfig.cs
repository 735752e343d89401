using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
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
    /// Describes which piece of a method invocation to capture (an argument by position, the return
    /// value, the invoked object, a thread name or a user-defined name) and how to transform it.
    /// Equality and the hash cover returnValue, position, gathererType, name and
    /// objectDataTransformer, but not analyticsTypeConfig.
    /// </summary>
    public class MethodInvocationDataGathererConfig : APersistentObject, RalbevelSerializable, Serializable, Auditing
    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// These strings are the accepted gathererType values; they are compared by value, so
        /// renaming one changes what matches after serialization.
        /// </summary>
        public const string INVOKED_OBJECT_GATHERER_TYPE = "INVOKED_OBJECT_GATHERER_TYPE";
        public const string RETURN_VALUE_GATHERER_TYPE = "RETURN_VALUE_GATHERER_TYPE";
        public const string POSITION_GATHERER_TYPE = "POSITION_GATHERER_TYPE";
        public const string THREAD_NAME_TYPE = "THREAD_NAME_TYPE";
        public const string THREAD_POOL_NAME_TYPE = "THREAD_POOL_NAME_TYPE";
        public const string USER_DEFINED_NAME_TYPE = "USER_DEFINED_NAME_TYPE";

        /// <summary>
        /// The type of data to collect.
        /// </summary>
        private string gathererType;

        /// <summary>
        /// The argument position to collect.
        /// </summary>
        private int position = -1;

        /// <summary>
        /// The name to use in the UI for this data item.
        /// </summary>
        private string name;

        /// <summary>
        /// Cache the hash value to save time on future retrieval.
        /// </summary>
        [NonSerialized]
        private volatile int hashValue;

        /// <summary>
        /// Whether the hash computation was already done.
        /// </summary>

        [NonSerialized]
        private volatile bool hashValueDetermined;

        /// <summary>
        /// Whether this is a return value or argument. Superseded by gathererType.
        /// </summary>
        [Obsolete]
        private bool returnValue;

        /// <summary>
        /// The config for data transformation.
        /// </summary>
        private ObjectDataTransformer objectDataTransformer;

        /// <summary>
        /// This field is used to convert the Business Transaction's MethodInvocationData gatherer's string value to number or date values .
        /// 
        /// This is mainly used by Analytics but not restricted to any specific product.
        /// </summary>
        private AnalyticsBTTypeConversionPersistenceConfig analyticsTypeConfig;

        public MethodInvocationDataGathererConfig()
        {

        }
        /// <summary>
        /// Creates a config that can be used in a BusinessTransactionMatchConfig. Only standard string gatherers should be
        /// configured through here.
        /// </summary>
        /// <param name="position"> The position of the object in the argument array (or -1 for the return value)
        /// </param>
        /// <param name="name">The name to display in the UI
        /// </param>
        /// <param name="isReturnValue">Whether or not this is from the return value</param>

        [Obsolete]
        public MethodInvocationDataGathererConfig(bool isReturnValue, int position, String name, ObjectDataTransformer objectDataTransformer)
        {
            if (isReturnValue)
            {
                gathererType = RETURN_VALUE_GATHERER_TYPE;
            }
            else
            {
                gathererType = POSITION_GATHERER_TYPE;
            }
            this.position = position;
            this.name = name;
            this.objectDataTransformer = objectDataTransformer;
        }

        /// <summary>
        /// The transformer is copied deeply, but analyticsTypeConfig and returnValue are not
        /// carried over, so the copy can differ from this one in Equals through returnValue.
        /// </summary>
        public virtual MethodInvocationDataGathererConfig deepCopy()
        {
            MethodInvocationDataGathererConfig config = new MethodInvocationDataGathererConfig();
            config.setGathererType(getGathererType());
            config.setName(getName());
            config.setPosition(getPosition());
            // Sets gathererType a second time with the same value; removing this line changes
            // nothing.
            config.setGathererType(getGathererType());

            ObjectDataTransformer transformer = getObjectDataTransformer();
            if (transformer != null)
            {
                config.setObjectDataTransformer(transformer.deepCopy());
            }
            return config;
        }

        /// <summary>
        /// The type of data to collect.
        /// </summary>
        public virtual string getGathererType()
        {
            return gathererType;
        }

        /// <returns>The name to use in the UI for this data item.</returns>
        public virtual string getName()
        {
            return name;
        }

        public virtual void setName(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// True if this is for the return value, false if it is for a method argument.
        /// </summary>
        /// <returns> the returnValue </returns>
        [Obsolete]
        public virtual bool isReturnValue()
        {
            return returnValue;
        }

        /// <summary>
        /// True if this is for the return value, false if it is for a method argument.
        /// </summary>
        /// <param name="returnValue"> the returnValue to set </param>
        [Obsolete]
        public virtual void setReturnValue(bool returnValue)
        {
            this.returnValue = returnValue;
        }

        /// <returns>The argument position to collect.</returns>
        public virtual int getPosition()
        {
            return position;
        }

        public virtual void setPosition(int position)
        {
            this.position = position;
        }

        /// <returns>The config for data transformations.</returns>
        public virtual ObjectDataTransformer getObjectDataTransformer()
        {
            return objectDataTransformer;
        }

        public virtual void setObjectDataTransformer(ObjectDataTransformer objectDataTransformer)
        {
            this.objectDataTransformer = objectDataTransformer;
        }

        public virtual AnalyticsBTTypeConversionPersistenceConfig getAnalyticsTypeConfig()
        {
            return this.analyticsTypeConfig;
        }

        public virtual void setAnalyticsTypeConfig(AnalyticsBTTypeConversionPersistenceConfig analyticsTypeConfig)
        {
            this.analyticsTypeConfig = analyticsTypeConfig;
        }


        public virtual void setGathererType(string gathererType)
        {
            this.gathererType = gathererType;
        }

        /// <summary>
        /// Shallow copy: the new config shares the same ObjectDataTransformer instance, so editing
        /// the transformer through either one affects both.
        /// </summary>
        public override APersistentObject copy()
        {
            MethodInvocationDataGathererConfig result = new MethodInvocationDataGathererConfig();
            result.setGathererType(gathererType);
            result.setName(name);
            result.setObjectDataTransformer(objectDataTransformer);
            result.setPosition(position);
            return result;
        }

        /// <summary>
        /// The hash is computed once and then cached. If a setter changes a hashed field
        /// afterwards, the cached value goes stale until setHashValueDetermined(false) is called,
        /// which matters for any hash-based set or map that holds this object.
        /// </summary>
        public override int GetHashCode()
        {
            if (!hashValueDetermined)
            {
                int hash = HashCodeUtil.calculateHashCode4(System.Convert.ToBoolean(returnValue), System.Convert.ToInt32(position), gathererType, name);
                // A null transformer contributes -1 to the XOR, so it hashes differently from a
                // transformer whose own hash is 0.
                hash ^= (objectDataTransformer != null ? objectDataTransformer.GetHashCode() : -1);
                hashValue = hash;
                hashValueDetermined = true;
            }
            return hashValue;
        }

        public virtual int getHashValue()
        {
            return hashValue;
        }

        /// <summary>
        /// Lets a caller install a hash directly; GetHashCode returns it only while
        /// hashValueDetermined is true.
        /// </summary>
        public virtual void setHashValue(int hashValue)
        {
            this.hashValue = hashValue;
        }

        public virtual bool isHashValueDetermined()
        {
            return hashValueDetermined;
        }

        public virtual void setHashValueDetermined(bool hashValueDetermined)
        {
            this.hashValueDetermined = hashValueDetermined;
        }

        public override bool Equals(object o)
        {
            bool result = (this == o);
            if (!result && o is MethodInvocationDataGathererConfig)
            {
                MethodInvocationDataGathererConfig other = (MethodInvocationDataGathererConfig)o;
                result = (this.returnValue == other.returnValue
                            && this.position == other.position
                            && EqualsUtil.safeCompareObjects(this.gathererType, other.gathererType)
                            && EqualsUtil.safeCompareObjects(this.name, other.name)
                            && EqualsUtil.safeCompareObjects(this.objectDataTransformer, other.objectDataTransformer));
            }
            return result;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("MethodInvocationDataGathererConfig");
            sb.Append("{gathererType='").Append(gathererType).Append('\'');
            sb.Append(", name='").Append(name).Append('\'');
            sb.Append(", returnValue=").Append(returnValue);
            sb.Append(", position=").Append(position);
            sb.Append(", objectDataTransformer=").Append(objectDataTransformer);
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Null gathererType and name are left out of the map instead of being stored as null.
        /// Position is always recorded, including -1. The transformer is recorded as a set of
        /// change events against a null baseline.
        /// </summary>
        public virtual ADMap<string, object> toAuditMap()
        {
            ADMap<string, object> propMap = new ADTreeMap<string, object>();
            if (gathererType != null)
            {
                propMap.put("gathererType", gathererType);
            }
            if (name != null)
            {
                propMap.put("name", name);
            }
            propMap.put("position", position);

            if (objectDataTransformer != null)
            {
                ICollection<PropertyChangeEvent> propItemChanges = AuditHelper.generatePropertyChangeEvents(objectDataTransformer, null, objectDataTransformer.toAuditMap());
                propMap.put("objectDataTransformer", propItemChanges);
            }
            return propMap;
        }
    }
}
