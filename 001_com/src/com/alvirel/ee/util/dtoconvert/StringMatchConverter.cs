/*
 * Converts string-match settings between StringMatch and StringMatchBoot.
 * StringMatchConverterHelper does the field copy, and this code supplies the translated match-type
 * enum. The two enum translators map each of the seven match kinds to the member of the same name
 * in the other enum. They pass null through and throw on any value outside those seven.
 * ToStringMatchBootType parses a match-type name into the boot enum using the same null-and-throw
 * rules.
 */
using com.alvirel.ee.util.dtobootimpl;
using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.util.dtoconvert
{
    public abstract class StringMatchConverter : ABootConverter
    {
        /// <summary>
        /// Built once at type initialization from every StringMatchBootType value that EnumHelper
        /// returns, held as nullables.
        /// </summary>
        private static readonly ADMap<string, StringMatchBootType?> MAP_OF_STRING_MATCH_BOOT_TYPES =
                        createMapFromEnum<StringMatchBootType>(EnumHelper.getValues<StringMatchBootType?>(typeof(StringMatchBootType)));

        private static readonly ADMap<string, StringMatchType?> MAP_OF_STRING_MATCH_TYPES =
                        createMapFromEnum<StringMatchType>(EnumHelper.getValues<StringMatchType?>(typeof(StringMatchType)));

        private static readonly StringMatchBoot ALWAYS_MATCH = new StringMatchBoot(true);

        /// <summary>
        /// stringMatch must not be null, since its match type is read before the helper runs. A
        /// null match type reaches the helper as a null boot type, and an unlisted match type
        /// throws here before any copying happens.
        /// </summary>
        public static StringMatchBoot convertToStringMatchBoot(StringMatch stringMatch)
        {
            return StringMatchConverterHelper.convertToStringMatchBoot(stringMatch,
                                                                       getStringMatchBootType(stringMatch.getMatchType()));
        }

        /// <summary>
        /// This mirrors convertToStringMatchBoot in the other direction, so a value converted one
        /// way and then back keeps its match kind.
        /// </summary>
        public static StringMatch convertToStringMatch(StringMatchBoot stringMatchBoot)
        {
            return StringMatchConverterHelper.convertToStringMatch(stringMatchBoot,
                                                                   getStringMatchType(stringMatchBoot.getMatchType()));
        }

        public static StringMatchBootType? getStringMatchBootType(StringMatchType? stringMatchType)
        {

            // Without this check, a null would fall past every case to the throw below; with it,
            // an absent match type stays absent.
            if (stringMatchType == null)
            {
                return null;
            }

            switch (stringMatchType)
            {
                case StringMatchType.CONTAINS:
                    {
                        return StringMatchBootType.CONTAINS;
                    }
                case StringMatchType.ENDSWITH:
                    {
                        return StringMatchBootType.ENDSWITH;
                    }
                case StringMatchType.EQUALS:
                    {
                        return StringMatchBootType.EQUALS;
                    }
                case StringMatchType.INLIST:
                    {
                        return StringMatchBootType.INLIST;
                    }
                case StringMatchType.NOT_EMPTY:
                    {
                        return StringMatchBootType.NOT_EMPTY;
                    }
                case StringMatchType.REGEX:
                    {
                        return StringMatchBootType.REGEX;
                    }
                case StringMatchType.STARTSWITH:
                    {
                        return StringMatchBootType.STARTSWITH;
                    }
            }

            // This is reached by any value that the cases do not cover, such as an integer cast to
            // the enum outside its named members; the message carries that raw value.
            throw new Exception(string.Format("Unknown StringMatchType value: {0}", stringMatchType));
        }

        /// <summary>
        /// This is the inverse of getStringMatchBootType: each boot member maps back to the
        /// same-named match member, so, for example, REGEX goes to REGEX and returns as REGEX.
        /// </summary>
        public static StringMatchType? getStringMatchType(StringMatchBootType? stringMatchBootType)
        {

            if (stringMatchBootType == null)
            {
                return null;
            }

            switch (stringMatchBootType)
            {
                case StringMatchBootType.CONTAINS:
                    {
                        return StringMatchType.CONTAINS;
                    }
                case StringMatchBootType.ENDSWITH:
                    {
                        return StringMatchType.ENDSWITH;
                    }
                case StringMatchBootType.EQUALS:
                    {
                        return StringMatchType.EQUALS;
                    }
                case StringMatchBootType.INLIST:
                    {
                        return StringMatchType.INLIST;
                    }
                case StringMatchBootType.NOT_EMPTY:
                    {
                        return StringMatchType.NOT_EMPTY;
                    }
                case StringMatchBootType.REGEX:
                    {
                        return StringMatchType.REGEX;
                    }
                case StringMatchBootType.STARTSWITH:
                    {
                        return StringMatchType.STARTSWITH;
                    }
            }

            throw new Exception(string.Format("Unknown StringMatchBootType value: {0}", stringMatchBootType));
        }

        /// <summary>
        /// Null and empty strings return null instead of throwing, so a missing setting stays
        /// unset.
        /// </summary>
        public static StringMatchBootType? ToStringMatchBootType(String extendedMatchType)
        {
            if (string.IsNullOrEmpty(extendedMatchType))
            {
                return null;
            }
            // The comparison is exact and case-sensitive: "EQUALS" gives EQUALS, but "equals" or
            // "Equals" goes to the default branch.
            switch (extendedMatchType)
            {
                case "STARTSWITH":
                    {
                        return StringMatchBootType.STARTSWITH;
                    }
                case "ENDSWITH":
                    {
                        return StringMatchBootType.ENDSWITH;
                    }
                case "CONTAINS":
                    {
                        return StringMatchBootType.CONTAINS;
                    }
                case "EQUALS":
                    {
                        return StringMatchBootType.EQUALS;
                    }
                case "REGEX":
                    {
                        return StringMatchBootType.REGEX;
                    }
                case "INLIST":
                    {
                        return StringMatchBootType.INLIST;
                    }
                case "NOT_EMPTY":
                    {
                        return StringMatchBootType.NOT_EMPTY;
                    }
                default:
                    {
                        // Names with surrounding spaces, such as " EQUALS", also end up here,
                        // because the input is not trimmed before matching.
                        throw new Exception("Invalid extended match type for StringMatchBootType: " + extendedMatchType);
                    }
            }
        }
    }
}
