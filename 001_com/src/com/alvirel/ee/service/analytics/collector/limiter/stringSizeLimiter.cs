/*
 * Computes a size-limited offset into a string, whole or over a half-open range.
 */
namespace com.alvirel.ee.service.analytics.collector.limiter
{
    public interface stringSizeLimiter
    {
        int getSizeLimitedOffset(string charSequence);
        int getSizeLimitedOffset(string charSequence, int startInclusive, int endExclusive);
    }
}
