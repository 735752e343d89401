/*
 * Tests whether a whole string reads as a floating-point literal, using one regex built at class
 * load. The regex accepts an optional sign and then NaN, Infinity, a decimal form with an optional
 * exponent and f/d suffix, or a hexadecimal form with a binary p exponent. Each thread reuses one
 * matcher, which is reset to the input and then back to an empty string.
 */
using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.service.analytics.common
{
	public abstract class NumberMatcher
	{
	    internal static readonly StringRegexOperations.Pattern FLOATING_POINT_PATTERN = fpPattern();

        //@@Note: This must be the last item in this class 
        private static readonly ClearableThreadLocal<StringRegexOperations.Matcher> TLS_FLOATING_POINT_MATCHER = new TlsFloatingPointMatcher();

        private NumberMatcher()
		{
		}

		private static StringRegexOperations.Pattern fpPattern()
		{
			const string Digits = NumberMatcherHelper.POSSESSIVE_ONE_OR_MORE_DIGITS;
			const string OptionalDigits = NumberMatcherHelper.POSSESSIVE_ZERO_OR_MORE_DIGITS;
			const string HexDigits = NumberMatcherHelper.POSSESSIVE_ONE_OR_MORE_HEX;
			const string OptionalHexDigits = NumberMatcherHelper.POSSESSIVE_ZERO_OR_MORE_HEX;

			// Decimal form: digits with an optional fraction, or a dot followed by digits, so
			// "1.", "1.5e-3f" and ".5" all fit, while an exponent needs digits after its sign.
			string Exp = string.Concat("(?:", Digits, @"(?:\.", OptionalDigits, ")?|" + @"\.", Digits, ")", @"(?:[eE][+-]?", Digits, ")?[fFdD]?");
			string HexNum = string.Concat("(?:", HexDigits, @"(?:\.", OptionalHexDigits, ")?|" + @"\.", HexDigits, ")");
			// Hex form needs the p exponent, as in "0x1.8p3".
			string Variant = "0[xX]" + HexNum + @"[pP][+-]?" + Digits + "[fFdD]?";
						
			return StringRegexOperations.Pattern.compile("[+-]?(?:NaN|Infinity|" + Exp + "|" + Variant + ")");
		}

		public static bool isDouble(string @string)
		{
			StringRegexOperations.Matcher matcher = TLS_FLOATING_POINT_MATCHER.get();			
			try
			{
				matcher.reset(@string);
				return matcher.matches();
			}
			finally
			{
				//clear matcher so we don't hang on to the input string
				matcher.reset("");
			}
		}
	}
}
