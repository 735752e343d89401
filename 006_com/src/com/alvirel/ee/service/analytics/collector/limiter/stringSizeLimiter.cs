/*
 * Computes a size-limited offset into a string, either the whole string or a half-open index
 * range.
 */
using System;

namespace com.alvirel.ee.service.analytics.collector.limiter
{
	public interface stringSizeLimiter
	{
		int getSizeLimitedOffset(String charSequence);

		int getSizeLimitedOffset(String charSequence, int startInclusive, int endExclusive);
	}
}
