using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    /// <summary>
    /// Describes how a captured object becomes a value: toString, a getter chain, a field name, the
    /// simple class name, a user-defined name or a regex. Equality and the hash leave out
    /// transformerType, so two transformers that differ only in type compare equal.
    /// </summary>
    public class ObjectDataTransformer : RalbevelSerializable, Serializable, Auditing
    {
        private const long serialVersionUID = 1L;
        public const string TO_STRING_OBJECT_DATA_TRANSFORMER_TYPE = "TO_STRING_OBJECT_DATA_TRANSFORMER_TYPE";
        public const string GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE = "GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE";
        public const string FIELD_NAME_OBJECT_DATA_TRANSFORMER_TYPE = "FIELD_NAME_OBJECT_DATA_TRANSFORMER_TYPE";
        public const string SIMPLE_CLASS_NAME_OBJECT_DATA_TRANSFORMER_TYPE = "SIMPLE_CLASS_NAME_OBJECT_DATA_TRANSFORMER_TYPE";
        public const string USER_DEFINED_NAME_OBJECT_DATA_TRANSFORMER_TYPE = "USER_DEFINED_NAME_OBJECT_DATA_TRANSFORMER_TYPE";
        /// <summary>
        /// These are the accepted transformerType values.
        /// </summary>
        public const string REGEX_OBJECT_DATA_TRANSFORMER_TYPE = "REGEX_OBJECT_DATA_TRANSFORMER_TYPE";

        private string transformerType;

        /// <summary>
        /// Whether to use an object's toString method. </summary>
        /// @deprecated superseded by transformerType 
        [Obsolete]
        private bool useToString;

        /// <summary>
        /// A set of getter methods to call on an object, presumably recursively, to get the value to be used. </summary>
        private string[] objectStateGetterMethods;

        /// <summary>
        /// A field name to look up on the object to be queried, presumably recursively. </summary>
        private string fieldName;

        private string userDefinedName;

        private string regex;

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

        private ObjectDataFilter objectDataFilter;

        public ObjectDataTransformer()
        {
        }

        /// <summary>
        /// The params array is kept by reference, not copied.
        /// </summary>
        public ObjectDataTransformer(string transformationType, params string[] objectStateGetterMethods)
        {
            this.transformerType = transformationType;
            this.objectStateGetterMethods = objectStateGetterMethods;
        }

        /// <summary>
        /// useToString is not copied, so the copy can be unequal to the source when it is set.
        /// objectDataFilter is shared with the source, not copied.
        /// </summary>
        public virtual ObjectDataTransformer deepCopy()
        {
            ObjectDataTransformer result = new ObjectDataTransformer();
            result.setTransformerType(getTransformerType());
            string[] getters = getObjectStateGetterMethods();

            if (getters != null)
            {
                // Copies the getter names into a new array so the copy never shares an array with
                // the source.
                List<string> gettersCopy = new List<string>();
                foreach (string s in getters)
                {
                    gettersCopy.Add(s);
                }
                result.setObjectStateGetterMethods(gettersCopy.ToArray());
            }
            result.setFieldName(getFieldName());
            result.setUserDefinedName(getUserDefinedName());
            result.setRegex(getRegex());
            result.setObjectDataFilter(getObjectDataFilter());
            return result;
        }

        /// <returns> the objectDataTransformation </returns>
        public virtual string getTransformerType()
        {
            return transformerType;
        }

        /// <summary>
        /// Set the transformer type. </summary>
        /// <param name="transformerType"> the transformerType to set </param>
        public virtual void setTransformerType(string transformerType)
        {
            this.transformerType = transformerType;
        }

        /// <returns> Whether to use the object toString method </returns>
        /// @deprecated superseded by transformerType 
        [Obsolete]
        public virtual bool isUseToString()
        {
            return useToString;
        }

        /// <summary>
        /// @deprecated superseded by transformerType </summary>
        /// <param name="useToString"> Whether or not to use the toString method </param>
        [Obsolete]
        public virtual void setUseToString(bool useToString)
        {
            this.useToString = useToString;
        }

        /// <returns> The list of getter methods to call on the object, presumably recursively </returns>
        public virtual string[] getObjectStateGetterMethods()
        {
            return objectStateGetterMethods;
        }

        /// <param name="objectStateGetterMethods"> the list of getter methods to call on the object, presumably recursively </param>
        public virtual void setObjectStateGetterMethods(params string[] objectStateGetterMethods)
        {
            this.objectStateGetterMethods = objectStateGetterMethods;
        }

        /// <summary>
        /// Set the getter methods to call on the object from an array.
        /// </summary>
        public virtual void setObjectStateGetterMethodsArr(string[] objectStateGetterMethods)
        {
            this.objectStateGetterMethods = objectStateGetterMethods;
        }

        /// <returns> The name of the field to use in an object lookup, presumably recursively </returns>
        public virtual string getFieldName()
        {
            return fieldName;
        }

        /// <param name="fieldName"> the name of the field to use in an object lookup, presumably recursively </param>
        public virtual void setFieldName(string fieldName)
        {
            this.fieldName = fieldName;
        }

        /// <returns> The user defined name to use in resolving this data </returns>
        public virtual string getUserDefinedName()
        {
            return userDefinedName;
        }

        /// <summary>
        /// Set the user defined name to use in resolving this data. </summary>
        /// <param name="userDefinedName"> The userDefinedName to use in resolving the data </param>
        public virtual void setUserDefinedName(string userDefinedName)
        {
            this.userDefinedName = userDefinedName;
        }

        /// <returns>the regex</returns>
        public virtual string getRegex()
        {
            return regex;
        }

        /// <summary>
        /// Set a regular expression with capture groups to use to extract the value from the object.  Supercedes other match configs (though you can chain
        /// more config onto the end)
        /// </summary>
        /// <param name="regex">the regex to set </param>
        public virtual void setRegex(string regex)
        {
            this.regex = regex;
        }

        /// <returns> An optional filter for the data to be selected from the object.</returns>
        public virtual ObjectDataFilter getObjectDataFilter()
        {
            return objectDataFilter;
        }

        public virtual void setObjectDataFilter(ObjectDataFilter objectDataFilter)
        {
            this.objectDataFilter = objectDataFilter;
        }

        public virtual int getHashValue()
        {
            return hashValue;
        }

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

        /// <summary>
        /// Cached after the first call. It hashes useToString instead of transformerType. A null
        /// filter XORs in -1. Changes made after the first call need setHashValueDetermined(false).
        /// </summary>
        public override int GetHashCode()
        {
            if (!hashValueDetermined)
            {
                int hash = HashCodeUtil.calculateHashCode4(System.Convert.ToBoolean(useToString), fieldName, userDefinedName, regex);
                hash ^= (objectDataFilter != null ? objectDataFilter.GetHashCode() : -1);
                hash ^= HashCodeUtil.calculateHashCodeForArray(objectStateGetterMethods);
                hashValue = hash;
                hashValueDetermined = true;
            }
            return hashValue;
        }

        public override bool Equals(object o)
        {
            bool result = (this == o);
            if (!result && o is ObjectDataTransformer)
            {
                ObjectDataTransformer other = (ObjectDataTransformer)o;
                result = (useToString == other.useToString
                            && EqualsUtil.safeCompareObjects(fieldName, other.fieldName)
                            && EqualsUtil.safeCompareObjects(userDefinedName, other.userDefinedName)
                            && EqualsUtil.safeCompareObjects(regex, other.regex)
                            && EqualsUtil.safeCompareObjects(objectDataFilter, other.objectDataFilter)
                            && EqualsUtil.safeCompareArrays(objectStateGetterMethods, other.objectStateGetterMethods));
            }
            return result;
        }

        /// <summary>
        /// objectDataFilter is not printed here, although Equals and the audit map both use it.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ObjectDataTransformer");
            sb.Append("{transformerType='").Append(transformerType).Append('\'');
            sb.Append(", useToString=").Append(useToString);
            sb.Append(", objectStateGetterMethods=").Append((objectStateGetterMethods == null ? "null" : CollectionHelper.asList(objectStateGetterMethods).ToString()));
            sb.Append(", fieldName='").Append(fieldName).Append('\'');
            sb.Append(", userDefinedName='").Append(userDefinedName).Append('\'');
            sb.Append(", regex='").Append(regex).Append('\'');
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// useToString is always recorded. The other strings are recorded only when they are
        /// non-null. The getters are recorded as one list string, and the filter as change events.
        /// </summary>
        public virtual ADMap<string, object> toAuditMap()
        {
            ADMap<string, object> propMap = new ADTreeMap<string, object>();
            if (transformerType != null)
            {
                propMap.put("transformerType", transformerType);
            }
            if (objectStateGetterMethods != null)
            {
                propMap.put("objectStateGetterMethods", CollectionHelper.asList(objectStateGetterMethods).ToString());
            }
            propMap.put("useToString", useToString);
            if (fieldName != null)
            {
                propMap.put("fieldName", fieldName);
            }
            if (userDefinedName != null)
            {
                propMap.put("userDefinedName", userDefinedName);
            }
            if (regex != null)
            {
                propMap.put("regex", regex);
            }

            if (objectDataFilter != null)
            {
                ICollection<PropertyChangeEvent> propItemChanges = AuditHelper.generatePropertyChangeEvents(objectDataFilter, null, objectDataFilter.toAuditMap());
                propMap.put("objectDataFilter", propItemChanges);
            }
            return propMap;
        }
    }
}
