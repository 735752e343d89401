/*
 * Computes where a string, or a slice of it, must be cut to keep at most a fixed number of
 * characters, returning -1 when no cut is needed or there is nothing to measure.
 */
using System;

namespace com.alvirel.ee.service.analytics.collector.limiter
{
	public class stringLengthLimiter : stringSizeLimiter
	{
		private const int DEFAULT_MAX_CHAR_SEQUENCE_LENGTH = 8191;

		private readonly int maxstringLength;

		public stringLengthLimiter()
		{
			maxstringLength = DEFAULT_MAX_CHAR_SEQUENCE_LENGTH;
		}

		public stringLengthLimiter(int maxstringLength)
		{
			// Zero is accepted, and it makes every non-empty slice cut at its start.
			if (maxstringLength < 0)
			{
				throw new System.ArgumentException("maxCharSequenceLength can't be negative");
			}
			this.maxstringLength = maxstringLength;
		}

		public virtual int getSizeLimitedOffset(string charSequence)
		{
			if (charSequence == null)
			{
				return -1;
			}
			return getSizeLimitedOffset(charSequence, 0, charSequence.Length);
		}

		public virtual int getSizeLimitedOffset(string charSequence, int startInclusive, int endExclusive)
		{
			if (charSequence == null)
			{
				return -1;
			}
			int charSequenceLength = charSequence.Length;
			// This is checked before the range checks, so an empty string returns -1 instead of
			// rejecting start 0 as out of range.
			if (charSequenceLength == 0)
			{
				return -1;
			}
			if (startInclusive < 0 || startInclusive >= charSequenceLength)
			{
				throw new System.ArgumentException(string.Format("startInclusive value [{0}] was invalid for charSequence [{1}]", startInclusive, charSequence));
			}
			if (endExclusive < startInclusive || endExclusive > charSequenceLength)
			{
				throw new System.ArgumentException(string.Format("endExclusive value [{0}] was invalid for charSequence [{1}]", endExclusive, charSequence));
			}
			if (endExclusive - startInclusive <= maxstringLength)
			{
				return -1;
			}
			// The offset is absolute, not relative to the slice: with a limit of 5 and range 2 to
			// 10, length 8 exceeds 5, so 7 is returned.
			return startInclusive + maxstringLength;
		}
	}
}
