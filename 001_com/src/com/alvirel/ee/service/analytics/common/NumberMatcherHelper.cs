/*
 * Regex fragments for runs of decimal or hex digits. Each is an atomic group, so a matched run is
 * never backtracked into.
 */
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.service.analytics.common
{
    internal class NumberMatcherHelper
    {
        public const string POSSESSIVE_ONE_OR_MORE_DIGITS = @"(?>\d+)";

        public const string POSSESSIVE_ZERO_OR_MORE_DIGITS = @"(?>\d*)";

        public const string POSSESSIVE_ONE_OR_MORE_HEX = @"(?>[0-9a-fA-F]+)";

        public const string POSSESSIVE_ZERO_OR_MORE_HEX = @"(?>[0-9a-fA-F]*)";

    }
}
