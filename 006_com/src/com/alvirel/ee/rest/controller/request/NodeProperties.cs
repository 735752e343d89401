/*
 * Serializable holder that pairs a timestamp with an array of NameValuePair entries. Equality,
 * hashing and text output hand the array work to CollectionHelper and ArrayUtils.
 * getNameValuePairsCount gives 0 for a null array, so callers can ask for the count without a null
 * check.
 */
using System;
using System.Linq;
using System.Text;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.rest.controller.request
{
    public class NodeProperties : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private long timestamp;
        private NameValuePair[] nameValuePairs;

        public NodeProperties(long timestamp, NameValuePair[] nameValuePairs)
        {
            this.timestamp = timestamp;
            this.nameValuePairs = nameValuePairs;
        }

        public NodeProperties()
        {
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual NameValuePair[] getNameValuePairs()
        {
            return this.nameValuePairs;
        }

        /// <summary>
        /// params lets callers pass pairs one by one; a call with no arguments stores an empty
        /// array, not null.
        /// </summary>
        public virtual void setNameValuePairs(params NameValuePair[] nameValuePairs)
        {
            this.nameValuePairs = nameValuePairs;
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
            NodeProperties that = ((NodeProperties)o);
            if (timestamp != that.timestamp)
            {
                return false;
            }
            // The timestamp is checked first, so differing timestamps return false before
            // CollectionHelper.arrayEquals is reached.
            return com.alvirel.ee.util.collections.CollectionHelper.arrayEquals(nameValuePairs, that.nameValuePairs);
        }

        public override int GetHashCode()
        {
            // Uses the built-in long hash instead of folding the halves by hand, then combines the
            // array hash as 31 * result + ArrayUtils.getHashCode(nameValuePairs).
            int result = timestamp.GetHashCode();
            result = 31 * result + com.alvirel.ee.util.collections.ArrayUtils.getHashCode(nameValuePairs);
            return result;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("NodeProperties");
            builder.Append("{timestamp=").Append(timestamp);
            builder.Append(", nameValuePairs=").Append(com.alvirel.ee.util.collections.CollectionHelper.arrayToString(nameValuePairs));
            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// Example: null gives 0, the empty array from setNameValuePairs() gives 0, and three pairs
        /// give 3.
        /// </summary>
        public virtual int getNameValuePairsCount()
        {
            if (nameValuePairs == null)
            {
                return 0;
            }
            return nameValuePairs.Length;
        }
    }
}
