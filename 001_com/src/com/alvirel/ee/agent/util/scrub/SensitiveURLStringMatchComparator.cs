/*
 * Orders SensitiveURLConfig filters by the priority of their URL match type, from EQUALS at 1 to
 * NOT_EMPTY at 7; the match values themselves are not compared.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.dtobootimpl;
using com.alvirel.ee.util.nullable;

namespace com.alvirel.ee.agent.util.scrub
{

	using ADHashMap = com.alvirel.ee.util.csspecific.collections.ADHashMap<com.alvirel.ee.util.dtobootimpl.StringMatchBootType, int?>;
	using StringMatchBootType = com.alvirel.ee.util.dtobootimpl.StringMatchBootType;
	using NullableTypeUtil = com.alvirel.ee.util.nullable.NullableTypeUtil;

	public class SensitiveURLStringMatchComparator : IComparer<SensitiveURLConfig>
	{

		private ADHashMap stringMatchBootTypePriorities = new ADHashMap();

		public SensitiveURLStringMatchComparator()
		{
			/* 
			 * This is only comparing  the priority of the match type, not the actual match value
			 */
			stringMatchBootTypePriorities.put(StringMatchBootType.EQUALS, 1);
			stringMatchBootTypePriorities.put(StringMatchBootType.INLIST, 2);
			stringMatchBootTypePriorities.put(StringMatchBootType.STARTSWITH, 3);
			stringMatchBootTypePriorities.put(StringMatchBootType.ENDSWITH, 4);
			stringMatchBootTypePriorities.put(StringMatchBootType.CONTAINS, 5);
			stringMatchBootTypePriorities.put(StringMatchBootType.REGEX, 6);
			stringMatchBootTypePriorities.put(StringMatchBootType.NOT_EMPTY, 7);
		}
		private int? getPriority(StringMatchBootType? stringMatchBootType)
		{
			// A match type missing from the map yields null, and any comparison with a null
			// priority is false, so Compare then returns 1.
			return stringMatchBootTypePriorities.get(NullableTypeUtil.getNonNullableValue(stringMatchBootType));
		}

		/// <summary>
		/// Equal priorities return 1 rather than 0, so two filters with the same match type each
		/// compare as greater than the other.
		/// </summary>
		public virtual int Compare(SensitiveURLConfig filter1, SensitiveURLConfig filter2)
		{
			// An EQUALS filter (1) against a REGEX filter (6) returns -1, so the EQUALS filter
			// sorts first.
			int? m1priority = getPriority(NullableTypeUtil.getNonNullableValue(filter1.getUrlMatchFilter().getMatchType()));
			int? m2priority = getPriority(NullableTypeUtil.getNonNullableValue(filter2.getUrlMatchFilter().getMatchType()));

			if (m1priority < m2priority)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}

	}

}
