/*
 * Works out where a string, or a slice of it, must be cut so that it keeps at most a fixed number
 * of characters, and returns -1 when no cut is needed. The one-argument overload passes the whole
 * string to the range overload. That overload checks the bounds, then compares the slice length
 * with the limit set at construction.
 */
using com.alvirel.ee.service.analytics.collector.limiter;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
using System;

namespace com.alvirel.ee.service.analytics.collector.limiter
{
	public class stringLengthLimiter : stringSizeLimiter
	{
		/// <summary>
		/// Limit used by the parameterless constructor.
		/// </summary>
		private const int DEFAULT_MAX_STRING_LENGTH = 8191;

		private readonly int maxLength;
		public stringLengthLimiter()
		{
			maxLength = DEFAULT_MAX_STRING_LENGTH;
		}

		public stringLengthLimiter(int maxstringLength)
		{
			// Zero is accepted, so every non-empty slice is cut at its start; only negative limits
			// are rejected.
			if (maxstringLength < 0)
			{
				throw new System.ArgumentException(we.o(737626442, 0, maxstringLength));
			}
			maxLength = maxstringLength;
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
			int full = charSequence.Length;
			// An empty string returns -1 before the bounds checks, so any start and end values
			// pass with it.
			if (full == 0)
			{
				return -1;
			}
			if (startInclusive < 0 || startInclusive >= full)
			{
				throw new System.ArgumentException(string.Format(AlviRel.Utils.Wrappers.br.s(5, 11, startInclusive, 1011680031), (object)startInclusive, (object)charSequence));
			}
			if (endExclusive < startInclusive || endExclusive > full)
			{
				throw new System.ArgumentException(string.Format(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(8, 847573392, typeof(com.alvirel.ee.util.io.bj), '7'), (object)endExclusive, (object)charSequence));
			}
			// Example: with maxLength 10, start 2 and end 20, the slice holds 18 characters, so
			// the result is 12, the index just past the tenth kept character.
			if (endExclusive - startInclusive <= maxLength)
			{
				return -1;
			}
			return startInclusive + maxLength;
		}

		internal sealed class MemberSignature
		{
			internal string name;
			internal string descriptor;
			internal System.Type[] parameterTypes;
			internal System.Type[] genericArguments;
		}
	}
}
