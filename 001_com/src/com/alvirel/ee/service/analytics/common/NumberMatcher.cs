/*
 * Gives each thread its own reusable Matcher, built from NumberMatcher.FLOATING_POINT_PATTERN
 * against an empty input.
 */
using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.service.analytics.common
{

	internal class TlsFloatingPointMatcher : ClearableThreadLocal<StringRegexOperations.Matcher>
	{
		protected internal override StringRegexOperations.Matcher initialValue()
		{
			return NumberMatcher.FLOATING_POINT_PATTERN.matcher("");
		}
	}
}
