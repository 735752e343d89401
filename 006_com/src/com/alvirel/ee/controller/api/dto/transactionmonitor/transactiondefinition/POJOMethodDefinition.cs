/*
 * Holds the criteria for matching one method: match type, class and method names, parameter types,
 * module and file with a line range, a no-args flag, a gatherer type and an array of data match
 * conditions, each kept in a plain field behind a get/set pair. Three values are derived from
 * these same fields. getRuleContextID mixes nine of the eleven with a multiply-by-31 hash,
 * GetHashCode XORs helper hashes of all eleven and caches the result, and Equals compares those
 * same eleven. copy rebuilds an instance through the setters, and toAuditMap turns the set fields
 * into a name-to-value map, with match conditions nested as change events.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class POJOMethodDefinition : APersistentObject, RalbevelSerializable, Serializable, Auditing
    {
        private const long serialVersionUID = 1;

        private POJOMatchType? matchType;
        private string className;
        private string methodName;
        private string[] methodParameterTypes;
        private MethodInvocationDataMatchCondition[] matchConditions;
        private string moduleName = null;
        private string fileName = null;
        private int startLineNo = 0;
        private int endLineNo = 0;
        private bool matchNoArgsOnly = false;
        private POJOGathererType? gathererType;

        /// <summary>
        /// Cache for GetHashCode: hashValue holds the computed value and hashValueDetermined says
        /// whether it is valid. Both are marked NonSerialized, so they are left out of serialized
        /// state, and volatile, so a value one thread writes is seen by the others.
        /// </summary>
        [NonSerialized]
        private volatile int hashValue = 0;
        [NonSerialized]
        private volatile bool hashValueDetermined = false;

        public POJOMethodDefinition()
        {
        }
        /// <summary>
        /// Called with no parameter types, params passes an empty array, while the parameterless
        /// constructor leaves the field null; the two take different branches in getRuleContextID.
        /// </summary>
        public POJOMethodDefinition(POJOMatchType? matchType, string className, string methodName, params string[] methodParameterTypes)
        {
            this.matchType = matchType;
            this.className = className;
            this.methodName = methodName;
            this.methodParameterTypes = methodParameterTypes;
        }

        public virtual POJOMatchType? getMatchType()
        {
            return matchType;
        }

        public virtual void setMatchType(POJOMatchType? matchType)
        {
            this.matchType = matchType;
        }

        public virtual string getClassName()
        {
            return className;
        }

        public virtual void setClassName(string className)
        {
            this.className = className;
        }

        public virtual string getMethodName()
        {
            return methodName;
        }

        public virtual void setMethodName(string methodName)
        {
            this.methodName = methodName;
        }

        public virtual string getModuleName()
        {
            return moduleName;
        }

        public virtual void setModuleName(string moduleName)
        {
            this.moduleName = moduleName;
        }

        public virtual string getFileName()
        {
            return fileName;
        }

        public virtual void setFileName(string fileName)
        {
            this.fileName = fileName;
        }

        public virtual int getStartLineNo()
        {
            return startLineNo;
        }

        public virtual void setStartLineNo(int startLineNo)
        {
            this.startLineNo = startLineNo;
        }

        public virtual int getEndLineNo()
        {
            return endLineNo;
        }

        public virtual void setEndLineNo(int endLineNo)
        {
            this.endLineNo = endLineNo;
        }

        public virtual bool isMatchNoArgsOnly()
        {
            return matchNoArgsOnly;
        }

        public virtual void setMatchNoArgsOnly(bool matchNoArgsOnly)
        {
            this.matchNoArgsOnly = matchNoArgsOnly;
        }

        public virtual POJOGathererType? getGathererType()
        {
            return gathererType;
        }

        public virtual void setGathererType(POJOGathererType? gathererType)
        {
            this.gathererType = gathererType;
        }

        public virtual string[] getMethodParameterTypes()
        {
            return methodParameterTypes;
        }

        /// <summary>
        /// The array is stored by reference, not copied, so later changes the caller makes to its
        /// elements show through this object.
        /// </summary>
        public virtual void setMethodParameterTypes(params string[] methodParameterTypes)
        {
            this.methodParameterTypes = methodParameterTypes;
        }

        public virtual MethodInvocationDataMatchCondition[] getMatchConditions()
        {
            return matchConditions;
        }

        public virtual void setMatchConditions(params MethodInvocationDataMatchCondition[] matchConditions)
        {
            this.matchConditions = matchConditions;
        }

        /// <summary>
        /// Derives an ID by starting from the match type's hash and, for each further field,
        /// multiplying the running value by 31 and adding that field's hash, with null fields
        /// adding 0; int arithmetic wraps on overflow in the default unchecked context. For
        /// example, with every field null, false or 0, each step gives 0 until the final tag
        /// string's hash h is added, so the result is h. Module name and match conditions are not
        /// part of it, so definitions that differ only there share an ID.
        /// </summary>
        public virtual int getRuleContextID()
        {
            // A nullable with no value returns 0 from GetHashCode, so an unset match type starts
            // the sum at 0 without a null check.
            int result = matchType.GetHashCode();
            result = 31 * result + (className == null ? 0 : className.GetHashCode());
            result = 31 * result + (methodName != null ? methodName.GetHashCode() : 0);
            result = 31 * result + (fileName != null ? fileName.GetHashCode() : 0);
            result = 31 * result + startLineNo;
            result = 31 * result + endLineNo;
            result = 31 * result + (matchNoArgsOnly ? 1 : 0);
            result = 31 * result + (gathererType.HasValue ? gathererType.GetHashCode() : 0);
            result = 31 * result + (methodParameterTypes != null ? CollectionHelper.getJavaAlgorithmArrayHashCode(methodParameterTypes) : 0);
            result = 31 * result + "POJO_METHOD".GetHashCode();
            return result;
        }

        /// <summary>
        /// Discards its argument: the ID is always recomputed from the fields by getRuleContextID,
        /// so there is nothing to store.
        /// </summary>
        public virtual void setRuleContextID(int ruleContextID)
        {
        }

        public override APersistentObject copy()
        {
            // Only the matching fields are copied through setters; the hash cache fields are not,
            // so the copy starts with hashValueDetermined false and computes its own hash on first
            // use.
            POJOMethodDefinition copy = new POJOMethodDefinition();
            copy.setClassName(className);
            copy.setMatchType(matchType);
            copy.setMethodName(methodName);
            copy.setModuleName(moduleName);
            copy.setFileName(fileName);
            copy.setStartLineNo(startLineNo);
            copy.setEndLineNo(endLineNo);
            copy.setMatchNoArgsOnly(matchNoArgsOnly);
            copy.setGathererType(gathererType);
            // Builds the copy's parameter-type array through a list, sized from the original, so
            // the copy gets a separate array; a null array stays null.
            copy.setMethodParameterTypes(methodParameterTypes == null ? (string[])null : CollectionHelper.collectionToArray(CollectionHelper.asList(methodParameterTypes), new string[methodParameterTypes.Length]));
            copy.setMatchConditions(getCopies(typeof(MethodInvocationDataMatchCondition), matchConditions));
            return copy;
        }

        public virtual int getHashValue()
        {
            return hashValue;
        }

        /// <summary>
        /// Lets outside code set the cached value directly; once hashValueDetermined is true,
        /// GetHashCode returns hashValue as set here without recomputing.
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

        public override int GetHashCode()
        {
            // The hash is computed only on the first call; later calls return the cached value
            // until setHashValueDetermined(false) clears the flag, so field changes made after the
            // first call do not alter the result.
            if (!hashValueDetermined)
            {
                int result = HashCodeUtil.calculateHashCode3(matchType, className, methodName);
                // The remaining scalar fields are boxed into one object array, with the bool
                // mapped to 1 or 0, and hashed as a unit.
                result ^= HashCodeUtil.calculateHashCodeForArray(new object[] { moduleName, fileName, startLineNo, endLineNo, gathererType, matchNoArgsOnly ? 1 : 0 });
                result ^= HashCodeUtil.calculateHashCodeForArray(methodParameterTypes);
                result ^= HashCodeUtil.calculateHashCodeForArray(matchConditions);
                // The value is written before the flag; with both fields volatile, a thread that
                // sees the flag set also sees the stored value.
                hashValue = result;
                hashValueDetermined = true;
            }
            return hashValue;
        }

        public override bool Equals(object o)
        {
            // Reference identity short-circuits the field comparison.
            bool result = this == o;
            // The is test also accepts subclasses, and a null argument fails it, giving false.
            if (!result && o is POJOMethodDefinition)
            {
                POJOMethodDefinition that = (POJOMethodDefinition)o;
                // Compares the same eleven fields that GetHashCode hashes; the two arrays are cast
                // to object[], which array covariance allows for string[], and are compared by
                // safeCompareArrays.
                result = EqualsUtil.safeCompareObjects(matchType, that.matchType) && EqualsUtil.safeCompareObjects(className, that.className) && EqualsUtil.safeCompareObjects(methodName, that.methodName) && EqualsUtil.safeCompareObjects(moduleName, that.moduleName) && EqualsUtil.safeCompareObjects(fileName, that.fileName) && EqualsUtil.safeCompareObjects(startLineNo, that.startLineNo) && EqualsUtil.safeCompareObjects(endLineNo, that.endLineNo) && EqualsUtil.safeCompareObjects(matchNoArgsOnly, that.matchNoArgsOnly) && EqualsUtil.safeCompareObjects(gathererType, that.gathererType) && EqualsUtil.safeCompareArrays((object[])methodParameterTypes, (object[])that.methodParameterTypes) && EqualsUtil.safeCompareArrays((object[])matchConditions, (object[])that.matchConditions);
            }
            return result;
        }

        public override string ToString()
        {
            // Numeric and bool values are also wrapped in single quotes, and arrays are printed
            // through their list form or as the word null.
            StringBuilder sb = new StringBuilder();
            sb.Append("POJOMethodDefinition");
            sb.Append("{matchType=").Append(matchType);
            sb.Append(", className='").Append(className).Append('\'');
            sb.Append(", methodName='").Append(methodName).Append('\'');
            sb.Append(", moduleName='").Append(moduleName).Append('\'');
            sb.Append(", fileName='").Append(fileName).Append('\'');
            sb.Append(", startLineNo='").Append(startLineNo).Append('\'');
            sb.Append(", endLineNo='").Append(endLineNo).Append('\'');
            sb.Append(", matchNoArgsOnly='").Append(Convert.ToString(matchNoArgsOnly)).Append('\'');
            sb.Append(", gathererType='").Append(gathererType).Append('\'');
            sb.Append(", methodParameterTypes=").Append(methodParameterTypes == null ? "null" : CollectionHelper.asList(methodParameterTypes).ToString());
            sb.Append(", matchConditions=").Append(matchConditions == null ? "null" : CollectionHelper.asList(matchConditions).ToString());
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Builds an audit map of the set fields: null strings and an unset match or gatherer type
        /// are left out, arrays are written only when non-empty, and matchNoArgsOnly is always
        /// written, even when false.
        /// </summary>
        public virtual ADMap<string, object> toAuditMap()
        {
            ADMap<string, object> detailsMap = new ADTreeMap<string, object>();
            if (matchType != null)
            {
                detailsMap.put("matchType", matchType);
            }
            if (className != null)
            {
                detailsMap.put("className", className);
            }
            if (methodName != null)
            {
                detailsMap.put("methodName", methodName);
            }
            if (moduleName != null)
            {
                detailsMap.put("moduleName", moduleName);
            }
            if (fileName != null)
            {
                detailsMap.put("fileName", fileName);
            }
            detailsMap.put("matchNoArgsOnly", matchNoArgsOnly);
            if (gathererType.HasValue)
            {
                detailsMap.put("gathererType", gathererType);
            }
            if (methodParameterTypes != null && methodParameterTypes.Length > 0)
            {
                detailsMap.put("methodParameterTypes", methodParameterTypes);
            }
            if (matchConditions != null && matchConditions.Length > 0)
            {
                // Each non-null condition becomes one change event named matchCondition with a
                // null old value, carrying the events AuditHelper generates from that condition's
                // own audit map; null entries are skipped, and if every entry is null the empty
                // list is still stored.
                List<PropertyChangeEvent> changeEvents = new List<PropertyChangeEvent>();
                foreach (MethodInvocationDataMatchCondition matchCondition in matchConditions)
                {
                    if (matchCondition != null)
                    {
                        ICollection<PropertyChangeEvent> exitCallConfigChanges = AuditHelper.generatePropertyChangeEvents(matchCondition, null, matchCondition.toAuditMap());
                        changeEvents.Add(new PropertyChangeEvent(matchCondition, "matchCondition", null, exitCallConfigChanges));
                    }
                }
                detailsMap.put("matchConditions", changeEvents);
            }
            return detailsMap;
        }
    }
}
