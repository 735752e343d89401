/*
 * Error key whose identity is a single int given at construction. Equality compares that int and
 * the hash code is that int, so two keys built from the same value are interchangeable as
 * dictionary keys.
 */
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    public class StackTraceErrorKey : com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorKey
    {
        private readonly int intHash;

        public StackTraceErrorKey(int hashIn)
        {
            this.intHash = hashIn;
        }

        public override bool Equals(object errorKey)
        {
            if (errorKey == this)
            {
                return true;
            }

            if (errorKey == null)
            {
                return false;
            }

            // Instances of subclasses also pass this test and compare by their int.
            if (!(errorKey is StackTraceErrorKey))
            {
                return false;
            }

            var key = (StackTraceErrorKey)errorKey;

            return this.intHash == key.intHash;
        }

        public override int GetHashCode()
        {
            return intHash;
        }

        public override string ToString()
        {
            var strBuilder = new System.Text.StringBuilder();
            // For example, hashIn 42 gives "intHash{realErrorKey=, intHash=42}"; realErrorKey is
            // always printed empty.
            strBuilder.Append("intHash{realErrorKey=");
            strBuilder.Append(", intHash=").Append(intHash);
            strBuilder.Append('}');

            return strBuilder.ToString();
        }
    }
}
