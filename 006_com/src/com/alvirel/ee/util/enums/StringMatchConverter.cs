/*
 * Maps an upper-case match-type string to StringMatchType. Null or empty input gives null, and an
 * unrecognised string throws.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.util.enums {
    internal class StringMatchConverter {
        public static StringMatchType? ToStringMatchType(string extendedMatchType) {
            if (string.IsNullOrEmpty(extendedMatchType)) {
                return null;
            }
            // The match is exact and case-sensitive, so "startswith" or " EQUALS" throws instead
            // of mapping.
            switch (extendedMatchType) {
                case "STARTSWITH":
                    return StringMatchType.STARTSWITH;
                case "ENDSWITH":
                    return StringMatchType.ENDSWITH;
                case "CONTAINS":
                    return StringMatchType.CONTAINS;
                case "EQUALS":
                    return StringMatchType.EQUALS;
                case "REGEX":
                    return StringMatchType.REGEX;
                case "INLIST":
                    return StringMatchType.INLIST;
                case "NOT_EMPTY":
                    return StringMatchType.NOT_EMPTY;
                default:
                    throw new System.Exception("Invalid extended match type for StringMatchType: " + extendedMatchType);
            }
        }
    }
}
