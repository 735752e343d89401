/*
 * Serializable holder that pairs a timestamp with a collection of custom exit point definitions
 * and a collection of backend discovery configs. The copy constructor copies the timestamp and
 * both collection references, so the copy and the source share the same collections. Equals and
 * GetHashCode use all three fields, and a null collection counts as equal only to null.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.rest.controller.request
{
    public class CustomExitPointDefinitons : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {

        private const long serialVersionUID = 1L;
        private long timestamp;
        private ICollection<CustomExitPointDefinition> definitions;
        private ICollection<BackendDiscoveryConfig> backendConfigs;
        public CustomExitPointDefinitons()
        {
        }

        /// <summary>
        /// Leaves backendConfigs null.
        /// </summary>
        public CustomExitPointDefinitons(long timestamp, ICollection<CustomExitPointDefinition> definitions)
        {
            this.timestamp = timestamp;
            this.definitions = definitions;
        }

        /// <summary>
        /// Shallow copy: a change made to either collection through one object is seen through the
        /// other. A null argument throws a NullReferenceException at defs.getTimestamp().
        /// </summary>
        public CustomExitPointDefinitons(CustomExitPointDefinitons defs)
        {
            this.setTimestamp(defs.getTimestamp());
            this.setDefinitions(defs.definitions);
            this.setBackendConfigs(defs.backendConfigs);
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual ICollection<CustomExitPointDefinition> getDefinitions()
        {
            return this.definitions;
        }

        public virtual void setDefinitions(ICollection<CustomExitPointDefinition> configs)
        {
            this.definitions = configs;
        }

        public virtual ICollection<BackendDiscoveryConfig> getBackendConfigs()
        {
            return this.backendConfigs;
        }

        public virtual void setBackendConfigs(ICollection<BackendDiscoveryConfig> configs)
        {
            this.backendConfigs = configs;
        }

        public override string ToString()
        {
            // A null collection prints nothing after its key, since concatenating a null string
            // adds no text.
            return "CustomExitPointDefinitons{" + "timestamp=" + this.timestamp + ", definitions=" + ((definitions == null) ? null : definitions.ToString()) + ", backendConfigs=" + ((backendConfigs == null) ? null : backendConfigs.ToString()) + '}';
        }

        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }
            if (o == null || this.GetType() != o.GetType())
            {
                return false;
            }
            CustomExitPointDefinitons that = ((CustomExitPointDefinitons)o);
            if (this.timestamp != that.timestamp)
            {
                return false;
            }
            // Null-safe comparison: the definitions match when both are null, or when
            // definitions.Equals accepts the other collection.
            if (definitions != null ? !definitions.Equals(that.definitions) : that.definitions != null)
            {
                return false;
            }
            return backendConfigs != null ? backendConfigs.Equals(that.backendConfigs) : that.backendConfigs == null;
        }

        public override int GetHashCode()
        {
            // Folds the 64-bit timestamp into 32 bits by XOR of its high and low halves; the
            // unsigned shift keeps a negative timestamp from sign-extending. Example:
            // 0x1_0000_0002 XOR 0x1 gives 0x1_0000_0003, which becomes 3 after the int cast.
            int result = (int)(timestamp ^ (long)((ulong)timestamp >> 32));
            // Each step multiplies the running value by 31 and adds the next field's hash, or 0
            // for a null collection.
            result = 31 * result + (definitions != null ? definitions.GetHashCode() : 0);
            result = 31 * result + (backendConfigs != null ? backendConfigs.GetHashCode() : 0);
            return result;
        }
    }
}
