/*
 * Wraps a long that must be present: the constructor rejects an empty nullable, and equality,
 * hashing and text all come from that value.
 */
using System;

namespace com.alvirel.ee.agent.util.javalang
{
    public sealed class ADLong
    {
        private readonly long? value;

        public ADLong(long? value)
        {
            if (!value.HasValue)
            {
                throw new NullReferenceException("Null Long parameter passed to ADLong!");
            }
            this.value = value;
        }

        public long? get()
        {
            return value;
        }

        public override bool Equals(Object @object)
        {
            if (@object == null || !(@object is ADLong))
            {
                return false;
            }
            ADLong other = (ADLong)@object;
            // Both sides hold values, so this is plain numeric equality.
            return value == other.value;
        }

        /// <summary>
        /// Uses the wrapped long's hash, which XORs its low and high 32 bits, e.g. 4294967296
        /// hashes to 1.
        /// </summary>
        public override int GetHashCode()
        {
            // mock java impl -> https://docs.oracle.com/javase/7/docs/api/java/lang/Long.html#hashCode%28long%29
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return ((long)value).ToString();
        }
    }
}
