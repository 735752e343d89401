/*
 * Converts string-match definitions between the API and boot forms and keeps the ALWAYS_MATCH
 * sentinel as a shared instance on each side instead of building a new object.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.dtobootimpl;

namespace com.alvirel.ee.util.dtoconvert
{
	internal class StringMatchConverterHelper : ABootConverter
	{
		private static readonly StringMatchBoot ALWAYS_MATCH = StringMatchBoot.ALWAYS_MATCH;

		/// <summary>
		/// The caller supplies the match type separately because the two sides use different
		/// match-type enums, and this class does not convert that enum itself.
		/// </summary>
		public static StringMatchBoot convertToStringMatchBoot(StringMatch stringMatch, StringMatchBootType? stringMatchBootType)
		{
			// This is a reference comparison, so only the sentinel instance itself maps to the
			// boot sentinel, and an equal but separately built object is converted field by field.
			if (stringMatch == StringMatch.ALWAYS_MATCH)
			{
				return ALWAYS_MATCH;
			}

			StringMatchBoot stringMatchBoot = new StringMatchBoot();
			stringMatchBoot.setMatchType(stringMatchBootType);
			stringMatchBoot.setMatchPattern(stringMatch.getMatchPattern());
			stringMatchBoot.setInverse(stringMatch.isInverse());
			stringMatchBoot.setInList(stringMatch.getInList());
			stringMatchBoot.setExtendedMatchType(stringMatch.getExtendedMatchType());
			stringMatchBoot.setExtendedMatchPattern(stringMatch.getExtendedMatchPattern());
			stringMatchBoot.setRegexGroups(stringMatch.getRegexGroups());
			return stringMatchBoot;
		}

		public static StringMatch convertToStringMatch(StringMatchBoot stringMatchBoot, StringMatchType? stringMatchType)
		{
			// The check mirrors the one in the other method, so the sentinel keeps its identity in
			// both directions.
			if (stringMatchBoot == StringMatchBoot.ALWAYS_MATCH)
			{
				return StringMatch.ALWAYS_MATCH;
			}
			else
			{
				StringMatch stringMatch = new StringMatch();
				// The match type is taken from the stringMatchType parameter and is not read from
				// stringMatchBoot.
				stringMatch.setMatchType(stringMatchType);
				stringMatch.setMatchPattern(stringMatchBoot.getMatchPattern());
				stringMatch.setInverse(stringMatchBoot.isInverse());
				stringMatch.setInList(stringMatchBoot.getInList());
				stringMatch.setExtendedMatchType(stringMatchBoot.getExtendedMatchType());
				stringMatch.setExtendedMatchPattern(stringMatchBoot.getExtendedMatchPattern());
				stringMatch.setRegexGroups(stringMatchBoot.getRegexGroups());
				return stringMatch;
			}
		}
	}

}
