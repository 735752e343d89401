/*
 * Pins the string helpers, the XML unescaper, two controller DTOs and the Java-style regex
 * wrapper, each by direct calls with fixed inputs and exact expected results.
 */
using System;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using Xunit;

namespace AlviRel.Coordinator.Tests.Util
{
    public class StringOperationsTests
    {
        [Fact]
        public void SafeParsersFallBackToTheDefault()
        {
            // The safe parsers trim first and accept "true" in any case. Any other word, such as
            // "yes", gives false rather than the default, and null gives the default. Text that is
            // only partly a number, like "4x", gives the fallback 7, not 4.
            Assert.True(StringOperations.safeParseBoolean(" TRUE ", false));
            Assert.False(StringOperations.safeParseBoolean("yes", false));
            Assert.True(StringOperations.safeParseBoolean(null, true));
            Assert.Equal(42, StringOperations.safeParseInteger(" 42 ", 0));
            Assert.Equal(7, StringOperations.safeParseInteger("4x", 7));
            // One above long.MaxValue overflows, and the overload without a default falls back to
            // 0.
            Assert.Equal(0L, StringOperations.safeParseLong("9223372036854775808"));
            Assert.Equal(5L, StringOperations.safeParseLong(null, 5L));
        }

        [Fact]
        public void ParseBooleanUsesTheDefaultOnlyForEmptyText()
        {
            // Whitespace-only text counts as empty and yields the default. A non-empty word other
            // than "true" gives false even with a default of true.
            Assert.True(StringOperations.parseBoolean("  ", true));
            Assert.False(StringOperations.parseBoolean("yes", true));
            Assert.True(StringOperations.parseBoolean("True", false));
        }

        [Fact]
        public void EqualityHandlesNull()
        {
            Assert.True(StringOperations.eqIgnoresCase(null, null));
            Assert.False(StringOperations.eqIgnoresCase("a", null));
            Assert.False(StringOperations.eqIgnoresCase(null, "a"));
            Assert.True(StringOperations.eqIgnoresCase("Exact", "EXACT"));
            // eqOrNull compares case-sensitively, so "a" and "A" differ. eqIgnoresCase treats two
            // nulls as equal and null against text as different.
            Assert.False(StringOperations.eqOrNull("a", "A"));
        }

        [Fact]
        public void CommaSeparatedListsRoundTrip()
        {
            // Items are trimmed, empty items from ",," or a trailing comma are dropped, and inner
            // spaces as in "b c" are kept. The int variant throws on a bad item instead of
            // skipping it.
            Assert.Equal(new[] { "a", "b c" }, StringOperations.parseCommaSeparatedStringToArray(" a,, b c ,"));
            Assert.Empty(StringOperations.parseCommaSeparatedStringToArray(null));
            Assert.Equal(new[] { 1, 3 }, StringOperations.parseCommaSeparatedStringAsIntArray("1, 3"));
            Assert.Throws<FormatException>(() => StringOperations.parseCommaSeparatedStringAsIntArray("1,x"));
            Assert.Equal("1,3", StringOperations.convertToCommaSeparateString(new[] { 1, 3 }));
            // A null array gives null, not an empty string, while null text on the parsing side
            // gives an empty array.
            Assert.Null(StringOperations.convertToCommaSeparateString(null));
        }

        [Fact]
        public void ExpandTokensReadsTheEnvironmentAndKeepsUnknownNames()
        {
            Environment.SetEnvironmentVariable("HJAVA_TEST_APP", "Shop");
            Assert.Equal("Shop", StringOperations.expandTokens("$AlviRel$.HJAVA_TEST_APP"));
            // A name after the "$AlviRel$." prefix with no such variable stays in the text as
            // written.
            Assert.Equal("$AlviRel$.HJAVA_TEST_UNSET", StringOperations.expandTokens("$AlviRel$.HJAVA_TEST_UNSET"));
            Assert.Equal("plain", StringOperations.expandTokens("plain"));
        }

        [Fact]
        public void XmlUnescapeKeepsUnknownEntities()
        {
            // Entities decode once, so "&amp;amp;" becomes "&amp;", and decimal "&#65;" with hex
            // "&#x42;" give "AB". An unknown entity and a bare ampersand stay as written.
            Assert.Equal("<a> &amp; AB &bogus; & x", EscapeUtility.XML.unescape("&lt;a&gt; &amp;amp; &#65;&#x42; &bogus; & x"));
            Assert.Equal("no entities", EscapeUtility.XML.unescape("no entities"));
        }
    
        [Fact]
        public void ObservedValueIsRoundedHalfUpToOneDecimal()
        {
            var condition = new TriggeredCondition();
            condition.setObservedValue(12.34);
            Assert.Equal(12.3, condition.getObservedValue());
            condition.setObservedValue(0.25);
            Assert.Equal(0.3, condition.getObservedValue());
            condition.setObservedValue(-0.25);
            // Halves round toward positive infinity: 0.25 becomes 0.3, but -0.25 becomes -0.2, not
            // -0.3.
            Assert.Equal(-0.2, condition.getObservedValue());
        }

        [Fact]
        public void AbsoluteConditionUsesThePlainOperatorName()
        {
            var condition = new TriggeredCondition();
            condition.setOperator(com.alvirel.ee.controller.api.constants.ConditionOperator.EQUALS);
            condition.setValueUnitType(com.alvirel.ee.controller.api.constants.ConditionUnitType.ABSOLUTE);
            Assert.Equal("equal to", condition.getOperatorDisplayName());
            condition.setValueUnitType(com.alvirel.ee.controller.api.constants.ConditionUnitType.BASELINE_PERCENTAGE);
            // The display name depends on the unit type too: the same EQUALS operator reads "equal
            // to" for absolute values and "within" for baseline percentages.
            Assert.Equal("within", condition.getOperatorDisplayName());
        }

        [Fact]
        public void MatcherMatchesTheWholeTextAndFindsEachMatchInTurn()
        {
            // matches() needs the whole text to match, so the alternation succeeds through its
            // longer branch, while plain "Order" fails on "OrderDetails".
            Assert.True(StringRegexOperations.Pattern.compile("Order|OrderDetails").matcher("OrderDetails").matches());
            Assert.False(StringRegexOperations.Pattern.compile("Order").matcher("OrderDetails").matches());

            // Each find() resumes after the previous match: "4", then "12", then false once none
            // is left.
            StringRegexOperations.Matcher matcher = StringRegexOperations.Pattern.compile("[0-9]+").matcher("v4.12");
            Assert.True(matcher.find());
            Assert.Equal("4", matcher.group());
            Assert.True(matcher.find());
            Assert.Equal("12", matcher.group());
            Assert.False(matcher.find());
        }

        [Fact]
        public void NumericStringMatchDoesNotMatchNumbersBeyondTheIntRange()
        {
            var greater = new com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch("GT", "10");
            // This text is greater than 10 but beyond the int range, so it does not match, while
            // "11" does.
            Assert.False(greater.matchString("99999999999"));
            Assert.True(greater.matchString("11"));
        }
    }
}
