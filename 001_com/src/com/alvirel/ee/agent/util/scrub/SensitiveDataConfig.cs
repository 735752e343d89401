namespace com.alvirel.ee.agent.util.scrub
{

    using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
    using com.alvirel.ee.util.csspecific.collections;
    using Pattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern;
    /// <summary>
    ///  A Classs which defines the configuration for a type of information which needs to be redacted.
    /// </summary>
    public class SensitiveDataConfig
    {
        private readonly ADHashSet<Type> appliesTo;

        private readonly StringMatch stringMatch; // The pattern to match. To redact the whole string, enter ".*"

        private readonly Pattern redactionPattern; // The replacement pattern. Eg ******

        /// <summary>
        /// Construct a SensitiveDataConfig
        /// </summary>
        /// <param name="appliesTo"> One or more of the Type enums, which defines the equipment for which sensitivity should be used.
        ///                          For example, {Type.HTTP_COOKIES, Type.HTTP_HEADERS} will apply this configuration to the HTTP headers and Cookies.</param>
        /// <param name="stringMatch"> A <seealso cref="StringMatch"/> which defines the pattern to match.</param>
        /// <param name="redactionPattern"> the <seealso cref="Pattern"/> used as the replacement for sensitive data.</param>
        public SensitiveDataConfig(ADHashSet<Type> appliesTo, StringMatch stringMatch,
                Pattern redactionPattern)
        {
            this.appliesTo = CollectionHelper.createUnmodifiableSet(appliesTo);
            this.stringMatch = stringMatch;
            this.redactionPattern = redactionPattern;
            // Only the pattern inside stringMatch may be null. stringMatch itself is dereferenced
            // here, so passing a null stringMatch throws. A null pattern is left unchanged.
            if (stringMatch.getMatchPattern() != null)
            {
                //lower-casing all in advance to avoid lower-casing in every method invocation
                string lowerCase = stringMatch.getMatchPattern().ToLower();
                // This lower-cases the caller's StringMatch object in place, so anyone else
                // holding that instance also sees the lower-cased pattern.
                this.stringMatch.setMatchPattern(lowerCase);
            }
        }

        /// <summary>
        /// Equipment types that should be sanitized. </summary>
        /// <returns> an {@link ADHashSet} of <seealso cref="Type"/> </returns>
        public virtual ADHashSet<Type> getAppliesTo()
        {
            return appliesTo;
        }

        /// <summary>
        /// Returns the pattern to be matched
        /// </summary>
        public virtual StringMatch getStringMatch()
        {
            return stringMatch;
        }

        /// <summary>
        /// Returns the pattern with which to replace matching content.
        /// </summary>
        public virtual Pattern getRedactionPattern()
        {
            return redactionPattern;
        }

        /// <summary>
        /// The types of data we support scrubbing
        /// </summary>
        public enum Type
        {
            SYSTEM_PROPERTIES,
            ENVIRONMENT_VARIABLES,
            JMX_MBEANS,
            HTTP_HEADERS,
            HTTP_COOKIES
        }

        public override bool Equals(object o)
        {
            if ((object)this == o)
            {
                return true;
            }
            // The exact runtime types are compared, so a subclass instance never equals a
            // SensitiveDataConfig, even with identical fields.
            if (o == null || this.GetType() != o.GetType())
            {
                return false;
            }
            SensitiveDataConfig that = (SensitiveDataConfig)o;
            // redactionPattern is not compared. Two rules that differ only in their replacement
            // are equal and collapse to one entry in a hash set.
            if (appliesTo != null ? !appliesTo.Equals(that.appliesTo) : that.appliesTo != null)
            {
                return false;
            }
            if (stringMatch != null ? !stringMatch.Equals(that.stringMatch) : that.stringMatch != null)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // This hashes the same two fields that Equals compares, so equal objects get equal
            // hashes. For example, a set hash of 2 and a match hash of 5 give 31*2+5 = 67.
            int result = appliesTo != null ? appliesTo.GetHashCode() : 0;
            result = 31 * result + (stringMatch != null ? stringMatch.GetHashCode() : 0);
            return result;
        }
    }
}
