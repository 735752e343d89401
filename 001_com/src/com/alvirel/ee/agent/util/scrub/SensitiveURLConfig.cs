/*
 * Holds one URL-matching configuration: a set of nullable integers, a delimiter, a match filter
 * built from two strings, and an optional compiled query-parameter pattern. The fields are fixed
 * at construction, and equality and hashing are defined over all four.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtobootimpl;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.util.scrub
{
	using ADHashSet = com.alvirel.ee.util.csspecific.collections.ADHashSet<System.Nullable<System.Int32>>;
	public class SensitiveURLConfig
	{
		private readonly ADHashSet segments;

		private readonly string delimiter;

		private readonly StringMatchBoot urlMatchFilter;

		private readonly  StringRegexOperations.Pattern queryParamPattern;

		public SensitiveURLConfig(ADHashSet segments, string delimiter, string urlMatchFilterStr, string urlMatchPatternStr, string queryParamPatternString)
		{
			this.segments = segments;
			this.delimiter = delimiter;
			// The filter is built from both strings here, so callers get a ready object from
			// getUrlMatchFilter rather than the raw strings.
			urlMatchFilter = new StringMatchBoot(urlMatchFilterStr, urlMatchPatternStr);
			// A null pattern string leaves queryParamPattern null, so callers of
			// getQueryParamPattern must handle null.
			if (queryParamPatternString != null)
			{
				queryParamPattern = StringRegexOperations.Pattern.compile(queryParamPatternString);
			}
			else
			{
				queryParamPattern = null;
			}
		}

		public virtual ADHashSet getSegments()
		{
			return segments;
		}

		public virtual string getDelimiter()
		{
			return delimiter;
		}

		public virtual StringMatchBoot getUrlMatchFilter()
		{
			return urlMatchFilter;
		}

		public virtual StringRegexOperations.Pattern getQueryParamPattern()
		{
			return queryParamPattern;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Comparing runtime types means an instance of a subclass never equals an instance of
			// this class, even with identical fields.
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}

			SensitiveURLConfig that = (SensitiveURLConfig) o;

			if (!segments.Equals(that.segments))
			{
				return false;
			}
			// Two null delimiters count as equal, and a null never equals a non-null one; the
			// pattern check below follows the same rule.
			if (delimiter != null)
			{
				if (!delimiter.Equals(that.delimiter))
				{
					return false;
				}
			}
			else if (that.delimiter != null)
			{
				return false;
			}
			if (!urlMatchFilter.Equals(that.getUrlMatchFilter()))
			{
				return false;
			}
			if (queryParamPattern != null)
			{
				if (!queryParamPattern.Equals(that.queryParamPattern))
				{
					return false;
				}
			}
			else if (that.queryParamPattern != null)
			{
				return false;
			}

			return true;
		}

		public override string ToString()
		{
			return "SensitiveURLConfig{" + "segments=" + segments + ", delimiter='" + delimiter + '\'' + ", urlMatchFilter=" + urlMatchFilter + ", queryParamPattern=" + queryParamPattern + '}';
		}

		public override int GetHashCode()
		{
			int result = segments.GetHashCode();
			// Each step multiplies by 31 and adds the next field's hash, with 0 for a null; a null
			// delimiter gives 31 * segments hash, matching the Equals rule that two nulls are
			// equal.
			result = 31 * result + (delimiter != null ? delimiter.GetHashCode() : 0);
			result = 31 * result + urlMatchFilter.GetHashCode();
			result = 31 * result + (queryParamPattern != null ? queryParamPattern.GetHashCode() : 0);
			return result;
		}
	}

}
