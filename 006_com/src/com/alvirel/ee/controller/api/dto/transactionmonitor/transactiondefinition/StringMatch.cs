/*
 * Holds a string-matching rule and tests input strings against it. A rule comes either as a typed
 * pair (matchType, matchPattern) or as a string pair (extendedMatchType, extendedMatchPattern).
 * The setters keep the two pairs in step by converting a plain string type to its enum and copying
 * the pattern across, while the numeric types and REGEX_VALUE stay string-only. Setters also
 * precompute derived state: a compiled regex, a trimmed token array for INLIST, and a parsed
 * integer array for numeric types. matchString builds a still-missing regex or lookup set on first
 * use. Equality, hashing, copying and audit output all read these same fields.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	using System;
	using System.Collections.Generic;
	using ExtendedStringMatchTypes = com.alvirel.ee.controller.api.constants.ExtendedStringMatchTypes;
	using StringMatchConverter = com.alvirel.ee.util.enums.StringMatchConverter;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using com.alvirel.ee.util.csspecific.collections;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;
	using Matcher = com.alvirel.ee.util.stringop.StringRegexOperations.Matcher;
	using Pattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern;
	using IStringTokenizer = com.alvirel.ee.util.spi.IStringTokenizer;

	public class StringMatch : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable, Auditing
	{
		[NonSerialized]
		public const string ALVIREL_NULL = "_null_torlelin_null_";
		/// <summary>
		/// Shared instance whose alwaysMatch flag makes matchString return true for every input,
		/// null included, before any type or pattern is looked at.
		/// </summary>
		public static readonly StringMatch ALWAYS_MATCH = new StringMatch(true);
		private const long serialVersionUID = 1L;
		public const string INLIST_DELIMITER = ",";
		private StringMatchType? matchType;
		private string matchPattern;
		private bool inverse;
		private string[] inList;
		/// <summary>
		/// Set only through the private constructor, and carried over by deepCopy.
		/// </summary>
		[NonSerialized]
		private bool alwaysMatch;
		/// <summary>
		/// Cached compiled form of the REGEX or REGEX_VALUE pattern, filled by setters or on the
		/// first match.
		/// </summary>
		[NonSerialized]
		private com.alvirel.ee.util.stringop.StringRegexOperations.Pattern regexPattern;
		[NonSerialized]
		private com.alvirel.ee.util.csspecific.collections.ADHashSet<string> inListSet;
		private string extendedMatchType;
		private string extendedMatchPattern;
		/// <summary>
		/// Capture-group indices read by processRegexpGroups; an empty or null array turns group
		/// extraction off.
		/// </summary>
		internal int[] regexGroups;
		[NonSerialized]
		private int[] intMatchPattern;
		[NonSerialized]
		private bool caseInsensitive;

		public StringMatch()
		{
		}

		private StringMatch(bool alwaysMatch)
		{
			this.alwaysMatch = alwaysMatch;
		}

		/// <summary>
		/// Routes through the string constructor with the enum's text as the extended type, so both
		/// representations get filled. It then sets the typed fields directly, so the regex or
		/// INLIST array is built from the enum value.
		/// </summary>
		public StringMatch(StringMatchType? matchType, string matchPattern) : this(matchType + "", matchPattern)
		{
			this.setMatchType(matchType);
			this.setMatchPattern(matchPattern);
		}

		/// <summary>
		/// The type goes in before the pattern, because setExtendedMatchPattern only compiles a
		/// regex, tokenizes INLIST or parses numbers when the type is already known.
		/// </summary>
		public StringMatch(string matchType, string matchPattern)
		{
			this.setExtendedMatchType(matchType);
			this.setExtendedMatchPattern(matchPattern);
		}

		public StringMatch(StringMatchType? matchType, string matchString, bool inverse) : this(matchType, matchString)
		{
			this.inverse = inverse;
		}

		/// <summary>
		/// Rebuilds the copy through the setters in an order that recomputes derived state. The
		/// type precedes the pattern, so regex or INLIST data is rebuilt, and case-insensitivity
		/// comes after both, which recompiles a REGEX pattern with the copied flag. The in-list
		/// goes into a new array, while the regex-group array is handed to the setter as is.
		/// </summary>
		public virtual StringMatch deepCopy()
		{
			StringMatch match = new StringMatch();
			match.setMatchType(this.getMatchType());
			match.setMatchPattern(this.getMatchPattern());
			match.setInverse(this.isInverse());
			match.setExtendedMatchType(this.getExtendedMatchType());
			match.setExtendedMatchPattern(this.getExtendedMatchPattern());
			match.setRegexGroups(this.getRegexGroups());
			match.setCaseInsensitive(this.isCaseInsensitive());
			match.alwaysMatch = this.alwaysMatch;

			string[] list = this.getInList();
			if (list != null)
			{
				IList<string> result = new List<string>();
				foreach (string value in list)
				{
					result.Add(value);
				}
				match.setInList(com.alvirel.ee.util.collections.CollectionHelper.collectionToArray(result, new string[result.Count]));
			}

			return match;
		}

		public virtual StringMatchType? getMatchType()
		{
			return this.matchType;
		}

		public virtual void setMatchType(StringMatchType? matchType)
		{
			this.matchType = matchType;
		}

		public virtual string getMatchPattern()
		{
			return this.matchPattern;
		}

		/// <summary>
		/// Derived data is built from the current matchType, so setting the pattern before the type
		/// leaves it unbuilt. For INLIST each token is trimmed, so 'a, b' yields 'a' and 'b'.
		/// </summary>
		public virtual void setMatchPattern(string matchPattern)
		{
			if (this.matchType == StringMatchType.REGEX)
			{
				this.regexPattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern.compile(matchPattern, this.caseInsensitive);
			}
			if (this.matchType == StringMatchType.INLIST)
			{
				IStringTokenizer tok = com.alvirel.ee.util.stringop.StringOperations.createStringTokenizer(matchPattern, INLIST_DELIMITER);
				this.inList = new string[tok.countTokens()];
				int i = 0;
				while (tok.hasMoreTokens())
				{
					this.inList[i++] = tok.nextToken().Trim();
				}
			}
			this.matchPattern = matchPattern;
		}

		public virtual bool isInverse()
		{
			return this.inverse;
		}

		public virtual void setInverse(bool inverse)
		{
			this.inverse = inverse;
		}

		public virtual bool isCaseInsensitive()
		{
			return caseInsensitive;
		}

		/// <summary>
		/// Recompiles an already-set REGEX pattern so that the compiled form follows the new flag;
		/// the other types read the flag at match time.
		/// </summary>
		public virtual void setCaseInsensitive(bool caseInsensitive)
		{
			this.caseInsensitive = caseInsensitive;
			if (this.matchType == StringMatchType.REGEX && this.matchPattern != null)
			{
				this.regexPattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern.compile(this.matchPattern, this.caseInsensitive);
			}
		}

		/// <summary>
		/// Compares only the extended type and pattern, case-insensitivity and inverse. The typed
		/// fields, in-list and regex groups play no part, which keeps this consistent with
		/// GetHashCode.
		/// </summary>
		public override bool Equals(object o)
		{
			if (o == null)
			{
				return false;
			}
			if (!(o is StringMatch))
			{
				return false;
			}
			StringMatch other = (StringMatch) o;

			if (this.extendedMatchPattern != null)
			{
				if (other.extendedMatchPattern == null || !this.extendedMatchPattern.Equals(other.extendedMatchPattern))
				{
					return false;
				}
			}
			else if (other.extendedMatchPattern != null)
			{
				return false;
			}
			if (this.extendedMatchType != null)
			{
				if (other.extendedMatchType == null || !this.extendedMatchType.Equals(other.extendedMatchType))
				{
					return false;
				}
			}
			else if (other.extendedMatchType != null)
			{
				return false;
			}
			if (this.caseInsensitive != other.caseInsensitive)
			{
				return false;
			}
			return this.inverse == other.isInverse();
		}

		/// <summary>
		/// Two nulls are equal; a null and a non-null are not.
		/// </summary>
		public static bool safeEquals(StringMatch match1, StringMatch match2)
		{
			if (match1 == null)
			{
				return match2 == null;
			}
			return match2 != null && match1.Equals(match2);
		}

		/// <summary>
		/// Hashes the same four fields that Equals compares; a null string contributes -1.
		/// </summary>
		public override int GetHashCode()
		{
			int result = 17;
			result = 37 * result + (extendedMatchType == null ? -1 : extendedMatchType.GetHashCode());
			result = 37 * result + Convert.ToBoolean(inverse).GetHashCode();
			result = 37 * result + (extendedMatchPattern == null ? -1 : extendedMatchPattern.GetHashCode());
			result = 37 * result + Convert.ToBoolean(caseInsensitive).GetHashCode();
			return result;
		}

		/// <summary>
		/// Lists only the fields that are set; intMatchPattern appears only after parsing has
		/// filled the cache.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.Append("SM");
			if (this.extendedMatchType != null)
			{
				s.Append("{ex_type=").Append(this.extendedMatchType);
				s.Append(", ex_pattern='").Append(this.extendedMatchPattern).Append('\'');
			}

			if (this.matchType != null)
			{
				s.Append(", type=").Append(this.matchType);
				s.Append(", pattern='").Append(this.matchPattern).Append('\'');
			}

			if (this.inverse)
			{
				s.Append(", inverse=").Append(this.inverse);
			}
			if (caseInsensitive)
			{
				s.Append(", caseInsensitive=").Append(this.caseInsensitive);
			}
			if (this.inList != null)
			{
				s.Append(", inList=").Append(CollectionHelper.asList(inList).ToString());
			}
			if (this.alwaysMatch)
			{
				s.Append(", alwaysMatch=").Append(this.alwaysMatch);
			}
			if (this.regexPattern != null)
			{
				s.Append(", regexPattern=").Append(this.regexPattern);
			}
			if (this.regexGroups != null)
			{
				s.Append(", regexGroups=").Append(CollectionHelper.intArrayToString(this.regexGroups));
			}
			if (this.intMatchPattern != null)
			{
				s.Append(", intMatchPattern=").Append(CollectionHelper.intArrayToString(this.parseIntMatchPattern()));
			}
			s.Append('}');
			return s.ToString();
		}

		public virtual string[] getInList()
		{
			return this.inList;
		}

		public virtual void setInList(string[] inList)
		{
			this.inList = inList;
		}

		/// <summary>
		/// Picks one path. alwaysMatch wins outright. An extended type recognised by
		/// ExtendedStringMatchTypes goes through the numeric or REGEX_VALUE branches, and anything
		/// else falls back to the enum switch. Inverse is applied to the final result only, so with
		/// inverse set a null input yields true.
		/// </summary>
		public virtual bool matchString(string inputString)
		{
			if (this.alwaysMatch)
			{
				return true;
			}

			bool result;
			if (this.extendedMatchType != null && ExtendedStringMatchTypes.isExtendedStringMatchType(this.extendedMatchType))
			{
				if (inputString == null)
				{
                    	result = false;
                }
                else if (this.@extendedMatchType.Equals("RANGE"))
                {
					result = this.matchRange(inputString);
				}
                else if (this.@extendedMatchType.Equals("LE"))
                {
					result = this.matchLessThan(inputString, true);
				}
                else if (this.@extendedMatchType.Equals("LT"))
                {
					result = this.matchLessThan(inputString, false);
				}
                else if (this.@extendedMatchType.Equals("GE"))
                {
					result = this.matchGreaterThan(inputString, true);
				}
                else if (this.@extendedMatchType.Equals("GT"))
                {
					result = this.matchGreaterThan(inputString, false);
				}
                else if (this.@extendedMatchType.Equals("REGEX_VALUE"))
                {
					// REGEX_VALUE is compiled lazily without the case flag and uses matches() on
					// the whole input, whereas the REGEX type goes through regexFind.
					if (this.regexPattern == null)
					{
						this.regexPattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern.compile(this.extendedMatchPattern);
					}
					result = this.regexPattern.matcher(inputString).matches();
				}
                else
                {
					throw new System.InvalidOperationException("Extended match type " + this.@matchType + " not supported");
				}
			}
			else
			{
				// When only the extended fields were set, the enum type and the pattern are
				// derived from them here on first use.
				if (this.matchType == null && this.extendedMatchType != null)
				{
					this.matchType = StringMatchConverter.ToStringMatchType(this.extendedMatchType);
				}
				if (this.matchPattern == null && this.extendedMatchPattern != null)
				{
					this.matchPattern = this.extendedMatchPattern;
				}

				// A missing pattern returns false at once and bypasses inverse; NOT_EMPTY is
				// exempt because it needs no pattern.
				if (this.matchType != StringMatchType.NOT_EMPTY && this.matchPattern == null)
				{
					return false;
				}
				if (inputString == null)
				{
					result = false;
				}
				else
				{
					switch (this.matchType)
					{
						case StringMatchType.STARTSWITH:
							result = this.matchStartsWith(inputString);
							break;
						case StringMatchType.ENDSWITH:
							result = this.matchEndsWith(inputString);
							break;
						case StringMatchType.CONTAINS:
							result = this.matchContains(inputString);
							break;
						case StringMatchType.EQUALS:
							result = this.matchEquals(inputString);
							break;
						case StringMatchType.REGEX:
							result = this.matchRegex(inputString);
							break;
						case StringMatchType.INLIST:
							result = this.matchInList(inputString);
							break;
						case StringMatchType.NOT_EMPTY:
							result = this.checkIfNotEmptyWithoutNullCheck(inputString);
							break;
						default:
							throw new System.InvalidOperationException("String match type " + this.matchType + " not supported");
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
		/// Relies on matchString having already rejected a null input.
		/// </summary>
		private bool checkIfNotEmptyWithoutNullCheck(string inputString)
		{
			return inputString.Length != 0;
		}

		/// <summary>
		/// Returns null rather than an empty builder when no regex groups are configured.
		/// </summary>
		public virtual System.Text.StringBuilder processRegexpGroups(string value, string mergeString)
		{
			if (this.isRegexpValueMatch())
			{
				System.Text.StringBuilder result = new System.Text.StringBuilder();
				this.processRegexpGroups(value, mergeString, result);
				return result;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Appends the chosen capture groups of a full match, joined by mergeString, and skips
		/// indices above the group count. For example, if groups 1 and 2 captured 'ab' and '12',
		/// the groups [1,2] with merge '/' give 'ab/12'. regexPattern must already be compiled.
		/// </summary>
		public virtual void processRegexpGroups(string value, string mergeString, System.Text.StringBuilder buffer)
		{
			if (this.isRegexpValueMatch())
			{
				StringRegexOperations.Matcher matcher = this.regexPattern.matcher(value);
				if (matcher.matches())
				{
					if (buffer == null)
					{
						buffer = new System.Text.StringBuilder();
					}
					int numGroups = matcher.groupCount();
					for (int i = 0;i < this.regexGroups.Length;i++)
					{
						int group = this.regexGroups[i];
						if (group <= numGroups)
						{
							buffer.Append(matcher.group(group));
							if (i < this.regexGroups.Length - 1)
							{
								buffer.Append(mergeString);
							}
						}
					}
				}
			}
		}

		private bool isRegexpValueMatch()
		{
			return this.regexGroups != null && this.regexGroups.Length != 0;
		}

		/// <summary>
		/// The pattern is parsed outside the try, so a non-numeric pattern throws to the caller,
		/// while an input that is not an int or overflows just fails the match. For example,
		/// pattern '10' with GE accepts '10', and with GT rejects it.
		/// </summary>
		private bool matchGreaterThan(string inputString, bool orEquals)
		{
			int[] intPattern = this.parseIntMatchPattern();
			try
			{
				int intInput = Convert.ToInt32(inputString);

				if (orEquals)
				{
					return intInput >= intPattern[0];
				}
				else
				{
					return intInput > intPattern[0];
				}
			}
			catch (System.OverflowException)
			{
				return false;
			}
			catch (System.FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// Mirrors matchGreaterThan; for example, pattern '10' with LT accepts '9' and rejects
		/// '10', while LE accepts both.
		/// </summary>
		private bool matchLessThan(string inputString, bool orEquals)
		{
			int[] intPattern = this.parseIntMatchPattern();
			try
			{
				int intInput = Convert.ToInt32(inputString);

				if (orEquals)
				{
					return intInput <= intPattern[0];
				}
				else
				{
					return intInput < intPattern[0];
				}
			}
			catch (System.OverflowException)
			{
				return false;
			}
			catch (System.FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// Both bounds are inclusive, so '5-10' accepts '5' and '10' and rejects '4' and '11'.
		/// </summary>
		private bool matchRange(string inputString)
		{
			int[] intPattern = this.parseIntMatchPattern();
			try
			{
				int intInput = Convert.ToInt32(inputString);

				if (intInput < intPattern[0])
				{
					return false;
				}
				if (intInput > intPattern[1])
				{
					return false;
				}

				return true;
			}
			catch (System.OverflowException)
			{
				return false;
			}
			catch (System.FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// In case-insensitive mode both sides are lowercased before comparing; the same holds for
		/// ENDSWITH and CONTAINS.
		/// </summary>
		private bool matchStartsWith(string inputString)
		{
			if (this.caseInsensitive)
			{
				return inputString.ToLower().StartsWith(this.matchPattern.ToLower());
			}
			return inputString.StartsWith(this.matchPattern);
		}

		private bool matchEndsWith(string inputString)
		{
			if (this.caseInsensitive)
			{
				return inputString.ToLower().EndsWith(this.matchPattern.ToLower());
			}
			return inputString.EndsWith(this.matchPattern);
		}

		private bool matchContains(string inputString)
		{

			if (this.caseInsensitive)
			{
				return StringExtensionMethods.contains(inputString.ToLower(), this.matchPattern.ToLower());
			}
			return inputString.Contains(this.matchPattern);
		}

		/// <summary>
		/// The case-insensitive comparison is delegated to
		/// StringExtensionMethods.equalsIgnoreCaseFail.
		/// </summary>
		private bool matchEquals(string inputString)
		{
			if (this.caseInsensitive)
			{
				return StringExtensionMethods.equalsIgnoreCaseFail(this.matchPattern, inputString);
			}
			return this.matchPattern.Equals(inputString);
		}

		/// <summary>
		/// Compiles the pattern only if no setter already did. In case-insensitive mode the input
		/// is also lowercased before regexFind.
		/// </summary>
		private bool matchRegex(string inputString)
		{
			if (this.regexPattern == null)
			{
				if (this.caseInsensitive)
				{
					this.regexPattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern.compile(this.matchPattern, 1);
				}
				else
				{
					this.regexPattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern.compile(this.matchPattern);
				}
			}
			if (this.caseInsensitive)
			{
				return com.alvirel.ee.util.stringop.StringRegexOperations.regexFind(this.regexPattern, inputString.ToLower());
			}
			return com.alvirel.ee.util.stringop.StringRegexOperations.regexFind(this.regexPattern, inputString);
		}

		/// <summary>
		/// Builds the lookup set once from inList, lowercasing the entries when case-insensitive,
		/// and lowercases the input to match. Once built, the set is reused even if inList or the
		/// flag changes later.
		/// </summary>
		private bool matchInList(string inputString)
		{
			if (this.inListSet == null)
			{
				ADHashSet<string> newInListSet = new ADHashSet<string>();
				if (this.caseInsensitive)
				{
					foreach (string item in inList)
					{
						newInListSet.add(item.ToLower());
					}
				}
				else
				{
					CollectionHelper.addAll(newInListSet, this.inList);
				}
				this.inListSet = newInListSet;
			}
			if (this.caseInsensitive)
			{
				return this.inListSet.contains(inputString.ToLower());
			}
			return this.inListSet.contains(inputString);
		}

		/// <summary>
		/// Compares element by element in order. Two null arrays are equal; arrays of different
		/// lengths are not.
		/// </summary>
		public static bool safeEquals(StringMatch[] methodMatchData1, StringMatch[] methodMatchData2)
		{
			if (methodMatchData1 == null)
			{
				return methodMatchData2 == null;
			}
			if (methodMatchData2 == null)
			{
				return false;
			}
			if (methodMatchData1.Length != methodMatchData2.Length)
			{
				return false;
			}
			for (int i = 0;i < methodMatchData1.Length;i++)
			{
				if (!com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch.safeEquals(methodMatchData1[i], methodMatchData2[i]))
				{
					return false;
				}
			}
			return true;
		}

		public static bool isEmptyPattern(string matchPattern)
		{
			return matchPattern == null || matchPattern.Trim().Length == 0;
		}

		/// <summary>
		/// A null rule counts as empty, and so does a blank pattern unless the type is NOT_EMPTY,
		/// which needs no pattern. For example, EQUALS with '  ' is empty, while NOT_EMPTY with
		/// null is not.
		/// </summary>
		public static bool isEmpty(StringMatch match)
		{
			if (match != null)
			{
                if (isEmptyPattern(match.getMatchPattern()))
                {
					return match.getMatchType() != StringMatchType.NOT_EMPTY;
				}
				return false;
			}
			return true;
		}

		public virtual string getExtendedMatchType()
		{
			return this.extendedMatchType;
		}

		/// <summary>
		/// Types that ExtendedStringMatchTypes recognises stay string-only. Any other type is
		/// converted to the enum, and a previously set extended pattern is copied to matchPattern,
		/// so for plain types the two setters work in either order.
		/// </summary>
		public virtual void setExtendedMatchType(string extendedMatchType)
		{
			this.extendedMatchType = extendedMatchType;
			if (extendedMatchType == null)
			{
				return;
			}
			if (ExtendedStringMatchTypes.isExtendedStringMatchType(extendedMatchType))
			{
				return;
			}
			this.matchType = StringMatchConverter.ToStringMatchType(extendedMatchType);
			if (this.extendedMatchPattern != null)
			{
				this.matchPattern = this.extendedMatchPattern;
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
		/// Copies the pattern to matchPattern for non-extended types, then builds derived data from
		/// the current extended type. REGEX compiles with the case flag and REGEX_VALUE without it,
		/// INLIST tokenizes, and numeric types parse now, so a non-numeric pattern throws here when
		/// nothing is cached yet.
		/// </summary>
		public virtual void setExtendedMatchPattern(string extendedMatchPattern)
		{
			this.extendedMatchPattern = extendedMatchPattern;
			if (extendedMatchPattern == null)
			{
				return;
			}

			if (!ExtendedStringMatchTypes.isExtendedStringMatchType(this.extendedMatchType))
			{
				this.matchPattern = this.extendedMatchPattern;
			}

			if (this.extendedMatchType == null)
			{
				return;
			}

			if ("REGEX".Equals(this.extendedMatchType) || "REGEX_VALUE".Equals(this.extendedMatchType))
			{
				this.regexPattern = "REGEX".Equals(this.extendedMatchType) ? com.alvirel.ee.util.stringop.StringRegexOperations.Pattern.compile(extendedMatchPattern, this.caseInsensitive) : com.alvirel.ee.util.stringop.StringRegexOperations.Pattern.compile(extendedMatchPattern);
				return;
			}
			else if ("INLIST".Equals(this.extendedMatchType))
			{
				IStringTokenizer tok = com.alvirel.ee.util.stringop.StringOperations.createStringTokenizer(this.extendedMatchPattern, INLIST_DELIMITER);
				this.inList = new string[tok.countTokens()];
				int i = 0;
				while (tok.hasMoreTokens())
				{
					this.inList[i++] = tok.nextToken().Trim();
				}
				return;
			}
			else if ("RANGE".Equals(this.extendedMatchType) || "LT".Equals(this.extendedMatchType) || "LE".Equals(this.extendedMatchType) || "GT".Equals(this.extendedMatchType) || "GE".Equals(this.extendedMatchType))
			{
				this.parseIntMatchPattern();
			}
		}

		/// <summary>
		/// Fills intMatchPattern once and returns the cache from then on. RANGE splits on '-' into
		/// at most two parts, so '5-10' gives [5,10]; other types parse the whole pattern into one
		/// element. Returns null when nothing is cached and no extended type is set.
		/// </summary>
		public virtual int[] parseIntMatchPattern()
		{
			if (this.intMatchPattern == null && this.extendedMatchType != null)
			{
				int[] result;
				if ("RANGE".Equals(this.extendedMatchType))
				{
					string[] pattern = com.alvirel.ee.util.stringop.StringRegexOperations.Split(this.extendedMatchPattern, "-", 2);
					result = new int[]
					{
						Convert.ToInt32(pattern[0]), Convert.ToInt32(pattern[1])
					};
				}
				else
				{
					result = new int[]
					{
						Convert.ToInt32(this.extendedMatchPattern)
					};
				}
				this.intMatchPattern = result;
				return result;
			}
			return this.intMatchPattern;
		}

		/// <summary>
		/// Always records inverse and alwaysMatch; every other entry appears only when its field is
		/// set.
		/// </summary>
		public virtual ADMap<string, object> toAuditMap()
		{
			ADMap<string, object> result = new ADTreeMap<string, object>();

			if (this.extendedMatchType != null)
			{
				result.put("ex_type", extendedMatchType);
				result.put("ex_pattern", extendedMatchPattern);
			}
			if (this.matchType != null)
			{
				result.put("type", matchType);
				result.put("pattern", matchPattern);
			}
			result.put("inverse", inverse);
			if (this.inList != null)
			{
				result.put("inList", CollectionHelper.asList(inList).ToString());
			}
			result.put("alwaysMatch", this.alwaysMatch);
			if (this.regexPattern != null)
			{
				result.put("regexPattern", this.regexPattern);
			}
			if (this.regexGroups != null)
			{
				result.put("regexGroups", CollectionHelper.intArrayToString(this.regexGroups));
			}
			if (this.intMatchPattern != null)
			{
				result.put("intMatchPattern", CollectionHelper.intArrayToString(this.parseIntMatchPattern()));
			}

			return result;
		}
	}
}
