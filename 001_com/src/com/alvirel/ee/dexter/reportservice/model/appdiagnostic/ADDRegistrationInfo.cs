/*
 * Holds the unique key, name, summary and string-to-string meta-info map that describe one
 * application diagnostic registration, with a public virtual getter and setter for each. Equality
 * and hashing cover all four fields and treat two nulls as equal. Because every setter changes a
 * field that feeds GetHashCode, an instance stored as a key in a hashed collection must not be
 * modified while it is stored.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.dexter.reportservice.model.appdiagnostic
{
    public class ADDRegistrationInfo
    {
        private string uniqueKey;
        private string addName;
        private string addSummary;

        private ADMap<string, string> metaInfoProperties;

        public ADDRegistrationInfo(string uniqueKey, string addName, string addSummary, ADMap<string, string> metaInfoProperties)
        {
            this.uniqueKey = uniqueKey;
            this.addName = addName;
            this.addSummary = addSummary;
            this.metaInfoProperties = metaInfoProperties;
        }

        public virtual string getUniqueKey()
        {
            return uniqueKey;
        }

        public virtual void setUniqueKey(string uniqueKey)
        {
            this.uniqueKey = uniqueKey;
        }

        public virtual ADMap<string, string> getMetaInfoProperties()
        {
            return metaInfoProperties;
        }

        public virtual void setMetaInfoProperties(ADMap<string, string> metaInfoProperties)
        {
            this.metaInfoProperties = metaInfoProperties;
        }

        public virtual string getAddName()
        {
            return addName;
        }

        public virtual void setAddName(string addName)
        {
            this.addName = addName;
        }

        public virtual string getAddSummary()
        {
            return addSummary;
        }

        public virtual void setAddSummary(string addSummary)
        {
            this.addSummary = addSummary;
        }

        public override string ToString()
        {
            // A null field concatenates as empty text, and the null-conditional call on the map
            // yields null rather than throwing, so ToString works with any field unset.
            return "ADDRegistrationInfo{" +
                    "uniqueKey='" + uniqueKey + '\'' +
                    ", addName='" + addName + '\'' +
                    ", addSummary='" + addSummary + '\'' +
                    ", metaInfoProperties=" + ((object)metaInfoProperties)?.ToString() +
                    '}';
        }

        public override bool Equals(object o)
        {
            // The reference check comes first, so comparing an instance with itself skips the
            // field checks.
            if (this == o)
            {
                return true;
            }
            // This uses an exact GetType comparison rather than a type test, so a subclass
            // instance never equals a base instance even when all fields match.
            if (o == null || this.GetType() != o.GetType())
            {
                return false;
            }

            ADDRegistrationInfo that = (ADDRegistrationInfo)o;

            if (addName != null ? !addName.Equals(that.addName) : that.addName != null)
            {
                return false;
            }
            if (addSummary != null ? !addSummary.Equals(that.addSummary) : that.addSummary != null)
            {
                return false;
            }
            // Map equality is delegated to the Equals method of ADMap, so whether contents or
            // references are compared depends on ADMap.
            if (metaInfoProperties != null ? !metaInfoProperties.Equals(that.metaInfoProperties) : that.metaInfoProperties != null)
            {
                return false;
            }
            if (uniqueKey != null ? !uniqueKey.Equals(that.uniqueKey) : that.uniqueKey != null)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Combines the same four fields that Equals checks, using 0 for any null, so equal
            // instances get equal hashes, and the int arithmetic wraps on overflow. For example,
            // if only addName is set and its hash is h, the result goes 0, then h, then 31h, then
            // 961h.
            int result = uniqueKey != null ? uniqueKey.GetHashCode() : 0;
            result = 31 * result + (addName != null ? addName.GetHashCode() : 0);
            result = 31 * result + (addSummary != null ? addSummary.GetHashCode() : 0);
            result = 31 * result + (metaInfoProperties != null ? metaInfoProperties.GetHashCode() : 0);
            return result;
        }
    }

}
