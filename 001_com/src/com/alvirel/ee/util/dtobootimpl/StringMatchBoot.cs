/*
 * Tests an input string against a configured rule: prefix, suffix, substring, equality, regex
 * search, membership in a comma-separated list, non-empty, or, for extended type names, integer
 * range and comparison checks and a whole-string regex match. A rule is held twice, as the typed
 * matchType and matchPattern and as the string extendedMatchType and extendedMatchPattern. The
 * extended setters copy into the typed fields when ExtendedStringMatchBootTypes does not recognise
 * the name, and matchString fills in any typed field still missing on its first call. A compiled
 * regex, a list set and parsed integers are cached, either by the pattern setters or lazily during
 * matching. Equals and GetHashCode look only at the extended fields and inverse.
 */
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtoconvert;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.util.dtobootimpl
{
	public class StringMatchBoot
	{
		/// <summary>
		/// Shared rule that accepts every input, null included; matchString returns before inverse
		/// is looked at.
		/// </summary>
		public static readonly StringMatchBoot ALWAYS_MATCH = new StringMatchBoot(true);

		private StringMatchBootType? matchType;
		private string matchPattern;
		private bool inverse;
		private string[] inList;
		public const string INLIST_DELIMITER = ","; 

		/// <summary>
		/// Checked first in matchString, so it overrides type, pattern and inverse; there is no
		/// setter, only the constructor and deepCopy set it.
		/// </summary>
		[NonSerialized]
		private bool alwaysMatch;

		// Whenever regularexpresspattern is present, following regexPattern will contain its cached value.
		[NonSerialized]
		private StringRegexOperations.Pattern regexPattern;

		/// <summary>
		/// Built from inList on the first INLIST match and kept for every later call.
		/// </summary>
		[NonSerialized]
		private ADHashSet<string> inListSet;

		/// <summary>
		/// Together with extendedMatchPattern and inverse, the only state that Equals and
		/// GetHashCode compare.
		/// </summary>
		private string extendedMatchType; 

		private string extendedMatchPattern; 

		// this will be cached only if needed
		internal int[] regexGroups;

		// casted cached version of pattern string into int for speed
		private int[] intMatchPattern;


		/// <summary>
		/// With nothing set, matchString reaches the missing-pattern check and returns false for
		/// every input, even when inverse is set.
		/// </summary>
		public StringMatchBoot() 
		{
		}

		public StringMatchBoot(bool alwaysMatch)
		{
			this.alwaysMatch = alwaysMatch;
		}

		/// <summary>
		/// The chained constructor runs first and stores the enum name as the extended type, so
		/// Equals and GetHashCode see this rule; the typed setters then run, type before pattern,
		/// so setMatchPattern can build its cache.
		/// </summary>
		public StringMatchBoot(StringMatchBootType? matchType, string matchPattern) : this(matchType.ToString(), matchPattern)
		{
			this.setMatchType(matchType);
			this.setMatchPattern(matchPattern);
		}

		public StringMatchBoot(string matchType, string matchPattern) 
		{
			this.setExtendedMatchType(matchType);
			this.setExtendedMatchPattern(matchPattern);
		}

		public StringMatchBoot(StringMatchBootType? matchType, string matchString, bool inverse) : this(matchType, matchString)
		{
			this.inverse = inverse;
		}

		/// <summary>
		/// Type setters run before pattern setters so the pattern setters rebuild the regex, list
		/// and number caches. The in-list is copied into a new array so the two rules don't share
		/// it. alwaysMatch is carried over too.
		/// </summary>
		public virtual StringMatchBoot deepCopy() 
		{
			StringMatchBoot copy = new StringMatchBoot();
			copy.setMatchType(getMatchType());
			copy.setMatchPattern(getMatchPattern());
			copy.setInverse(isInverse());
			// The extended setters run after the typed ones and may overwrite matchType,
			// matchPattern and inList from the extended values.
			copy.setExtendedMatchType(getExtendedMatchType());
			copy.setExtendedMatchPattern(getExtendedMatchPattern());
			// Passes the same int array, so the copy and the source share regexGroups.
			copy.setRegexGroups(getRegexGroups());
			copy.alwaysMatch = alwaysMatch;
			// Runs last, so the source's list replaces any list that setExtendedMatchPattern
			// tokenised.
			string[] inList = getInList();
			if (inList != null)
			{
				List<string> inListList = new List<string>();
				foreach (string inListElement in inList)
				{
					inListList.Add(inListElement);
				}
				copy.setInList(CollectionHelper.collectionToArray<string>(inListList, new string[inListList.Count]));
			}
			return copy;
		}

		public virtual StringMatchBootType? getMatchType()
		{
			return matchType;
		}

		public virtual void setMatchType(StringMatchBootType? matchType)
		{
			this.matchType = matchType;
		}

		public virtual string getMatchPattern()
		{
			return matchPattern;
		}

		/// <summary>
		/// Relies on matchType being set first: REGEX compiles the pattern now and INLIST splits it
		/// on commas and trims each token, so "a, b ,c" gives ["a","b","c"]; other types only store
		/// the string.
		/// </summary>
		public virtual void setMatchPattern(string matchPattern)
		{
			if (matchType == StringMatchBootType.REGEX)
			{
				this.regexPattern = StringRegexOperations.Pattern.compile(matchPattern);
			}
			else if (matchType == StringMatchBootType.INLIST)
			{
				IStringTokenizer st = StringOperations.createStringTokenizer(matchPattern, INLIST_DELIMITER);
				this.inList = new string[st.countTokens()];
				int i = 0;
				while (st.hasMoreTokens())
				{
					this.inList[i++] = st.nextToken().Trim();
				}
			}
			this.matchPattern = matchPattern;
		}

		public virtual bool isInverse()
		{
			return inverse;
		}

		public virtual void setInverse(bool inverse)
		{
			this.inverse = inverse;
		}

		/// <summary>
		/// Typed fields, inList and alwaysMatch are ignored, so ALWAYS_MATCH equals a
		/// default-constructed instance: both have null extended fields and inverse false.
		/// </summary>
		public override bool Equals(object o)
		{
			if (o == null)
			{
				return false;
			}
			if (!(o is StringMatchBoot))
			{
				return false;
			}
			StringMatchBoot match = (StringMatchBoot)o;

			if (extendedMatchPattern != null)
			{
				if (match.extendedMatchPattern == null || !extendedMatchPattern.Equals(match.extendedMatchPattern))
				{
					return false;
				}
			}
			else if (match.extendedMatchPattern != null)
			{
				return false;
			}

			if (extendedMatchType != null)
			{
				if (match.extendedMatchType == null || !extendedMatchType.Equals(match.extendedMatchType))
				{
					return false;
				}
			}
			else if (match.extendedMatchType != null)
			{
				return false;
			}

			return inverse == match.isInverse();
		}

		/// <summary>
		/// Null-tolerant form of Equals: two nulls are equal, and null never equals a non-null
		/// rule.
		/// </summary>
		public static bool safeEquals(StringMatchBoot match1, StringMatchBoot match2)
		{
			if (match1 == null)
			{
				return match2 == null;
			}
			else
			{
				return (match2 != null) && match1.Equals(match2);
			}
		}

		/// <summary>
		/// Hashes the same three fields Equals compares, with -1 standing in for a null string,
		/// which keeps it consistent with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int result = 17;
			result = 37 * result + ((extendedMatchType == null) ? (-1) : extendedMatchType.GetHashCode());
			result = 37 * result + Convert.ToBoolean(inverse).GetHashCode();
			result = 37 * result + ((extendedMatchPattern == null) ? (-1) : extendedMatchPattern.GetHashCode());

			return result;
		}

		public override string ToString()
		{
			// The opening brace is added only when an extended type is present, so ALWAYS_MATCH
			// prints as "SM, alwaysMatch=True}".
			StringBuilder s = new StringBuilder("SM");
			if (extendedMatchType != null)
			{
				s.Append("{ex_type=").Append(extendedMatchType);
				s.Append(", ex_pattern='").Append(extendedMatchPattern).Append('\'');
			}
			if (matchType != null)
			{
				s.Append(", type=").Append(matchType);
				s.Append(", pattern='").Append(matchPattern).Append('\'');
			}
			if (inverse)
			{
				s.Append(", inverse=").Append(this.inverse);
			}
			if (null != this.inList)
			{
				s.Append(", inList=").Append(CollectionHelper.asList<string>(this.inList).ToString());
			}
			if (alwaysMatch)
			{
				s.Append(", alwaysMatch=").Append(this.alwaysMatch);
			}
			if (regexPattern != null)
			{
				s.Append(", regexPattern=").Append(regexPattern);
			}
			if (regexGroups != null)
			{
				s.Append(", regexGroups=").Append(CollectionHelper.intArrayToString(this.regexGroups));
			}
			if (intMatchPattern != null)
			{
				s.Append(", intMatchPattern=").Append(CollectionHelper.intArrayToString(this.parseIntMatchPattern()));
			}
			s.Append('}');

			return s.ToString();
		}

		public virtual string[] getInList()
		{
			return inList;
		}

		public virtual void setInList(string[] inList)
		{
			this.inList = inList;
		}

		/// <summary>
		/// Order: alwaysMatch, then the extended branch when the extended type is recognised,
		/// otherwise the typed branch; inverse is applied only to a result that reaches the end.
		/// </summary>
		public virtual bool matchString(string inputString)
		{
			if (this.alwaysMatch)
			{
				return true;
			}

			bool result;

			if (extendedMatchType != null && ExtendedStringMatchBootTypes.isExtendedStringMatchType(extendedMatchType))
			{
				// extended match types
				if (inputString == null)
				{
					result = false;
				}
				else if (extendedMatchType.Equals("RANGE"))
				{
					result = matchRange(inputString);
				}
				else if (extendedMatchType.Equals("LE"))
				{
					result = matchLessThan(inputString, true);
				}
				else if (extendedMatchType.Equals("LT"))
				{
					result = matchLessThan(inputString, false);
				}
				else if (extendedMatchType.Equals("GE"))
				{
					result = matchGreaterThan(inputString, true);
				}
				else if (extendedMatchType.Equals("GT"))
				{
					result = matchGreaterThan(inputString, false);
				}
				else if (extendedMatchType.Equals("REGEX_VALUE"))
				{
					if (regexPattern == null)
					{
						regexPattern = StringRegexOperations.Pattern.compile(extendedMatchPattern);
					}
					result = regexPattern.matcher(inputString).matches();
				}
				else
				{
					throw new System.InvalidOperationException("Extended match type " + matchType + " not supported");
				}
			}
			else
			{
				// Fills the typed fields from the extended ones and keeps them, so the instance is
				// changed by its first match.
				if (matchType == null && extendedMatchType != null)
				{
					matchType = StringMatchConverter.ToStringMatchBootType(extendedMatchType);
				}

				if (this.matchPattern == null && extendedMatchPattern != null)
				{
					this.matchPattern = extendedMatchPattern;
				}

				// Only NOT_EMPTY works without a pattern; any other type returns false here,
				// before inverse is applied.
				if (matchType != StringMatchBootType.NOT_EMPTY && this.matchPattern == null)
				{
					// return false when the match is configured without a pattern
					return false;
				}

				// A null input yields false, which inverse then turns into true.
				if (inputString == null)
				{
					result = false;
				}
				else
				{
					if (matchType != null)
					{
						switch (matchType)
						{
							case StringMatchBootType.STARTSWITH:
								result = this.matchStartsWith(inputString);
								break;
							case StringMatchBootType.ENDSWITH:
								result = this.matchEndsWith(inputString);
								break;
							case StringMatchBootType.CONTAINS:
								result = this.matchContains(inputString);
								break;
							case StringMatchBootType.EQUALS:
								result = this.matchEquals(inputString);
								break;
							case StringMatchBootType.REGEX:
								result = this.matchRegex(inputString);
								break;
							case StringMatchBootType.INLIST:
								result = this.matchInList(inputString);
								break;
							case StringMatchBootType.NOT_EMPTY:
								result = this.checkIfNotEmptyWithoutNullCheck(inputString);
								break;
							default:
								throw new System.InvalidOperationException("String match type " + matchType + " not supported");
						}
					}
					else
					{
						throw new System.InvalidOperationException("String match type " + matchType + " not supported");
					}
				}
			}

			if (inverse)
			{
				return !result;
			}
			return result;
		}

		/// <summary>
		/// Callers have already ruled out null input.
		/// </summary>
		private bool checkIfNotEmptyWithoutNullCheck(string inputString)
		{
			return inputString.Length > 0;
		}

		/// <summary>
		/// The bound is parsed once and cached. Non-numeric input, or input beyond the int range,
		/// gives false.
		/// </summary>
		private bool matchGreaterThan(string inputString, bool orEquals)
		{
			// Parsed outside the try, so a pattern that is not an integer raises its exception to
			// the caller. With GT and pattern "10", "11" gives true, while "10" and "abc" give
			// false.
			int[] iValues = parseIntMatchPattern();
			try
			{
				if (!orEquals)
				{
					int input = Convert.ToInt32(inputString);
					return (input > iValues[0]);
				}
				else
				{
					int input = Convert.ToInt32(inputString);
					return (input >= iValues[0]);
				}
                
			}
			catch (OverflowException)
			{
				return false;
			}
			catch (FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// Same shape as matchGreaterThan: with LE and pattern "5", "5" gives true and "6" false;
		/// non-numeric or oversized input gives false.
		/// </summary>
		private bool matchLessThan(string inputString, bool orEquals)
		{
			int[] iValues = parseIntMatchPattern();
			try
			{
				if (!orEquals)
				{
					int iTest = Convert.ToInt32(inputString);
					return iTest < iValues[0];
				} else
				{
					int iTest = Convert.ToInt32(inputString);
					return iTest <= iValues[0];
				}
			} catch (OverflowException)
			{
				return false;
			} catch (FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// Both bounds are inclusive: with pattern "10-20", "10" and "20" give true and "21" false.
		/// </summary>
		private bool matchRange(string inputString)
		{
			int[] iValues = parseIntMatchPattern();
			try
			{
				int iTest = Convert.ToInt32(inputString);
				return (iTest >= iValues[0]) && (iTest <= iValues[1]);
			} catch (OverflowException)
			{
				return false;
			} catch (FormatException)
			{
				return false;
			}
		}

		private bool matchStartsWith(string inputString)
		{
			return inputString.StartsWith(this.matchPattern);
		}

		private bool matchEndsWith(string inputString)
		{
			return inputString.EndsWith(this.matchPattern);
		}

		private bool matchContains(string inputString)
		{
			return inputString.Contains(this.matchPattern);
		}

		/// <summary>
		/// matchPattern is non-null here because of the missing-pattern check in matchString.
		/// </summary>
		private bool matchEquals(string inputString)
		{
			return this.matchPattern.Equals(inputString);
		}

		/// <summary>
		/// REGEX goes through regexFind, whereas REGEX_VALUE in matchString calls
		/// matcher(...).matches(); the two types use different calls.
		/// </summary>
		private bool matchRegex(string inputString)
		{
			if (this.regexPattern == null)
			{
				this.regexPattern = StringRegexOperations.Pattern.compile(this.matchPattern);
			}
			return StringRegexOperations.regexFind(this.regexPattern, inputString);
		}

		/// <summary>
		/// Exact membership: list entries were trimmed but the input is not, so with "a, b" the
		/// input "b" matches and " b" does not.
		/// </summary>
		private bool matchInList(string inputString)
		{
			if (this.inListSet == null)
			{
				ADHashSet<string> inListSet = new ADHashSet<string>();
				CollectionHelper.addAll<string>((ICollection<string>)inListSet, this.inList);
				this.inListSet = inListSet;
			}
			return this.inListSet.contains(inputString);
		}

		/// <summary>
		/// Null and whitespace-only patterns both count as empty.
		/// </summary>
		public virtual bool isEmptyPattern()
		{
			return this.matchPattern == null || this.matchPattern.Trim().Length == 0;
		}

		public static bool isEmpty(StringMatchBoot match)
		{
			// && binds tighter than ||: a null rule is empty, and so is a blank pattern unless the
			// type is NOT_EMPTY, which needs no pattern.
			return match == null || match.isEmptyPattern() && !(match.getMatchType() == StringMatchBootType.NOT_EMPTY);
		}

		public virtual string getExtendedMatchType()
		{
			return this.extendedMatchType;
		}

		/// <summary>
		/// For a name ExtendedStringMatchBootTypes does not recognise, converts it to the typed
		/// enum and copies an already-set extended pattern into matchPattern, so setting the
		/// pattern before the type still fills matchPattern.
		/// </summary>
		public virtual void setExtendedMatchType(string extendedMatchType)
		{
			this.extendedMatchType = extendedMatchType;

			if (extendedMatchType == null)
			{
				return;
			}

			if (!ExtendedStringMatchBootTypes.isExtendedStringMatchType(extendedMatchType))
			{
				this.matchType = StringMatchConverter.ToStringMatchBootType(extendedMatchType);
				if (this.extendedMatchPattern != null)
				{
					this.matchPattern = this.extendedMatchPattern;
				}
			}
		}

		public virtual int[] getRegexGroups()
		{
			return this.regexGroups;
		}

		public virtual void setRegexGroups(int[] regexGroups)
		{
			this.regexGroups = regexGroups;
		}

		public virtual string getExtendedMatchPattern()
		{
			return this.extendedMatchPattern;
		}

		/// <summary>
		/// The pattern is mirrored into matchPattern unless the type is recognised as extended,
		/// then caches are built by type name; when the type is still null, no cache is built here.
		/// </summary>
		public virtual void setExtendedMatchPattern(string extendedMatchPattern)
		{
			this.extendedMatchPattern = extendedMatchPattern;

			if (extendedMatchPattern == null)
			{
				return;
			}

			if (!ExtendedStringMatchBootTypes.isExtendedStringMatchType(this.extendedMatchType))
			{
				this.matchPattern = extendedMatchPattern;
			}

			// pre-cache some pattern strings so that we avoid running into performance problems later on
			if (extendedMatchType == null)
			{
				return;
			} // nothing to do

			if (extendedMatchType.Equals("REGEX") || extendedMatchType.Equals("REGEX_VALUE"))
			{

				this.regexPattern = StringRegexOperations.Pattern.compile(extendedMatchPattern);

			}
			else if (extendedMatchType.Equals("INLIST"))
			{

				IStringTokenizer st = StringOperations.createStringTokenizer(extendedMatchPattern, StringMatchBoot.INLIST_DELIMITER);
				inList = new string[st.countTokens()];
				int i = 0;
				while (st.hasMoreTokens())
				{
					inList[i++] = st.nextToken().Trim();
				}

			}
			else if (extendedMatchType.Equals("RANGE") ||
				extendedMatchType.Equals("LT") ||
				extendedMatchType.Equals("LE") ||
				extendedMatchType.Equals("GT") ||
				extendedMatchType.Equals("GE"))
			{

				parseIntMatchPattern();

			}
		}

		/// <summary>
		/// Lazily parses the extended pattern and keeps the result: RANGE "10-20" becomes [10, 20],
		/// and any other type, such as "7", becomes [7]; it returns null while no extended type is
		/// set.
		/// </summary>
		public virtual int[] parseIntMatchPattern()
		{
			if (this.intMatchPattern == null && this.extendedMatchType != null)
			{
				int[] iMatchPattern;
				if (extendedMatchType.Equals("RANGE"))
				{
					// Splits on "-" into at most two parts, lower bound first.
					string[] patternDelimited = StringRegexOperations.Split(this.extendedMatchPattern, "-", 2);
					iMatchPattern = new int[] { Convert.ToInt32(patternDelimited[0]), Convert.ToInt32(patternDelimited[1]) };
				}
				else
				{
					iMatchPattern = new int[] { Convert.ToInt32(this.extendedMatchPattern) };
				}
				this.intMatchPattern = iMatchPattern;
				return iMatchPattern;
			}
			else
			{
				return this.intMatchPattern;
			}
		}
	}
}
