/*
 * Describes one exit call: its exit point type, an optional subtype, identifying and optional
 * properties, a display name, a do-not-resolve flag and an overflow backend id. Equals and
 * GetHashCode depend only on type, subtype and identifying properties, and property values are
 * compared and hashed without regard to case. Display name, optional properties, the flag and the
 * overflow backend play no part in identity. Identifying properties are cleaned on construction,
 * and both property getters return newly built maps, so callers cannot change the stored maps
 * through them.
 */
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;
using AlviRel.Utils.Wrappers;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ExitCallInfo : AgentDebugSerializable, Serializable
    {
        private TransactionExitPointType? exitPointType;

        private string exitPointSubtype;

        private string displayName;

        private string overflowBackend;

        private readonly ADMap<string, string> identifyingProperties;

        private readonly ADMap<string, string> optionalProperties;

        private bool doNotResolve;

        public ExitCallInfo(TransactionExitPointType? exitPointType, ADMap<string, string> identifyingProperties)
            : this(exitPointType, identifyingProperties, (ADMap<string, string>)null)
        {
        }

        /// <summary>
        /// When no subtype is given, it defaults to the name EnumHelper returns for the exit point
        /// type.
        /// </summary>
        public ExitCallInfo(TransactionExitPointType? exitPointType, ADMap<string, string> identifyingProperties, ADMap<string, string> optionalProperties)
            : this(exitPointType, EnumHelper.getName((int)exitPointType, exitPointType), identifyingProperties, optionalProperties)
        {

        }

        public ExitCallInfo(TransactionExitPointType? exitPointType, string exitPointSubtype, ADMap<string, string> identifyingProperties)
            : this(exitPointType, exitPointSubtype, identifyingProperties, (ADMap<string, string>)null)
        {
        }

        /// <summary>
        /// Optional properties are stored as given; only the identifying ones go through
        /// fixPropertiesMap.
        /// </summary>
        public ExitCallInfo(TransactionExitPointType? exitPointType, string exitPointSubtype, ADMap<string, string> identifyingProperties, ADMap<string, string> optionalProperties)
        {
            this.exitPointType = exitPointType;
            this.exitPointSubtype = exitPointSubtype;
            this.identifyingProperties = fixPropertiesMap(identifyingProperties);
            this.optionalProperties = optionalProperties;
        }

        public virtual TransactionExitPointType? getExitPointType()
        {
            return exitPointType;
        }

        /// <summary>
        /// Never returns null: when no identifying properties are stored, the result is an empty
        /// map.
        /// </summary>
        public virtual ADMap<string, string> getIdentifyingProperties()
        {
            ADMap<string, string> copy = new ADHashMap<string, string>();
            if (identifyingProperties != null)
            {
                copy.putAll(identifyingProperties);
            }

            return copy;
        }

        public virtual ADMap<string, string> getOptionalProperties()
        {
            ADMap<string, string> copy = new ADHashMap<string, string>();
            if (optionalProperties != null)
            {
                copy.putAll(optionalProperties);
            }

            return copy;
        }

        public virtual string getDisplayName()
        {
            return displayName;
        }

        public virtual void setDisplayName(string displayName)
        {
            this.displayName = displayName;
        }

        public virtual string getExitPointSubtype()
        {
            return exitPointSubtype;
        }

        public virtual void setExitPointSubtype(string exitPointSubtype)
        {
            this.exitPointSubtype = exitPointSubtype;
        }

        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }

            // The classes must match exactly, so an instance of a subclass never equals an
            // ExitCallInfo.
            if (o == null || GetType() != o.GetType())
            {
                return false;
            }

            ExitCallInfo exitCallInfo = (ExitCallInfo)o;
            TransactionExitPointType? thisExitPointType = exitPointType;
            TransactionExitPointType? otherExitPointType = exitCallInfo.exitPointType;
            // Two types match only if both are null or both hold the same value.
            if (!((thisExitPointType.GetValueOrDefault() == otherExitPointType.GetValueOrDefault()) && (thisExitPointType.HasValue == otherExitPointType.HasValue)))
            {
                return false;
            }

            // A null subtype matches only a null subtype, in line with the hash, which includes
            // the subtype only when it is set.
            if (exitPointSubtype != null)
            {
                if (exitCallInfo.exitPointSubtype == null)
                {
                    return false;
                }

                if (!exitPointSubtype.Equals(exitCallInfo.exitPointSubtype))
                {
                    return false;
                }
            }
            else if (exitCallInfo.exitPointSubtype != null)
            {
                return false;
            }

            // Values compare without regard to case, so {host: "DB1"} equals {host: "db1"}; a null
            // map matches only a null map.
            if ((identifyingProperties != null) ? (!EqualsUtil.safeCompareStringMapEqualsValueIgnoreCase(identifyingProperties, exitCallInfo.identifyingProperties)) : (exitCallInfo.identifyingProperties != null))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null map stays null. Entries whose value StringOperations.isEmpty reports as empty are
        /// dropped, and semicolons become underscores, so "a;b" is stored as "a_b".
        /// </summary>
        private ADMap<string, string> fixPropertiesMap(ADMap<string, string> map)
        {
            if (map == null)
            {
                return null;
            }

            ADHashMap<string, string> fixedMap = new ADHashMap<string, string>();
            foreach (string key in map.Keys)
            {
                string value = map.get(key);
                if (!StringOperations.isEmpty(value))
                {
                    value = value.Replace(';', '_');
                    fixedMap.put(key, value);
                }
            }

            return fixedMap;
        }

        public virtual bool isDoNotResolve()
        {
            return doNotResolve;
        }

        public virtual void setDoNotResolve(bool doNotResolve)
        {
            this.doNotResolve = doNotResolve;
        }

        /// <summary>
        /// Each field that is set multiplies the running hash by 37 and adds its own hash, starting
        /// from 17; with only a type set the result is 629 plus that type's hash. Unset fields are
        /// skipped, matching the null handling in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            if (exitPointType.HasValue)
            {
                hash = 37 * hash + EnumHelper.getHashCode((int)exitPointType);
            }

            if (exitPointSubtype != null)
            {
                hash = 37 * hash + exitPointSubtype.GetHashCode();
            }

            if (identifyingProperties != null)
            {
                hash = 37 * hash + CollectionHelper.calculateCaseInsensitiveValueStringVsStringMapHash(identifyingProperties);
            }

            return hash;
        }

        public override string ToString()
        {
            // Optional properties are not included in this text.
            return "Exit Point Type [" + exitPointType.ToString() + "] Exit Point Sub Type [" + exitPointSubtype + "] Properties [" + CollectionHelper.mapToString(identifyingProperties) + "] Display Name [" + displayName + "]";
        }

        public virtual void setOverflowBackend(string id)
        {
            overflowBackend = id;
        }

        /// <summary>
        /// True as soon as any id has been set, including the unregistered marker.
        /// </summary>
        public virtual bool isOverflowBackend()
        {
            return overflowBackend != null;
        }

        public virtual string getOverflowBackend()
        {
            return overflowBackend;
        }

        /// <summary>
        /// Registered means an id is set and differs from the fixed unregistered marker string.
        /// </summary>
        public virtual bool isOverflowBackendRegistered()
        {
            return overflowBackend != null && !overflowBackend.Equals("AD Unregistered Overflow");
        }
    }
}
