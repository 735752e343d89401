/*
 * Recognises match type names given as strings, using two sets. One set holds the StringMatchType
 * names in their enum form and in lower case. The other holds the six comparison and regex value
 * names declared here. Both checks return false early when StringOperations.isEmpty reports the
 * input as empty, before testing membership.
 */
using System.Collections.Generic;
using ADHashSet = com.alvirel.ee.util.csspecific.collections.ADHashSet<string>;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.stringop;
using StringMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType;

namespace com.alvirel.ee.controller.api.constants
{	
	/// <summary> Holds the matchTypes used in the ExtendedMatchExpression
	/// Also provides utility methods
	/// </summary>
	internal class ExtendedStringMatchTypes
	{
		
		public const string STARTSWITH = "STARTSWITH";
		
		public const string ENDSWITH = "ENDSWITH";
		
		public const string CONTAINS = "CONTAINS";
		
		public const string EQUALS = "EQUALS";
		
		public const string REGEX = "REGEX";
		
		public const string INLIST = "INLIST";
		
		public const string RANGE = "RANGE";
		
		public const string LT = "LT";
		
		public const string GT = "GT";
		
		public const string GE = "GE";
		
		public const string LE = "LE";
		
		public const string REGEX_VALUE = "REGEX_VALUE";
		
		public const string NOT_EMPTY = "NOT_EMPTY";
		/// <summary>
		/// Each enum name is built with ToString, plus a ToLower copy, so "CONTAINS" and "contains"
		/// match but "Contains" does not.
		/// </summary>
		private static readonly ADHashSet stringMatchTypeKeys = new ADHashSet((IEnumerable<string>) CollectionHelper.asList(new string[] { StringMatchType.STARTSWITH.ToString(), StringMatchType.ENDSWITH.ToString(), StringMatchType.CONTAINS.ToString(), StringMatchType.EQUALS.ToString(), StringMatchType.REGEX.ToString(), StringMatchType.INLIST.ToString(), StringMatchType.NOT_EMPTY.ToString(), StringMatchType.STARTSWITH.ToString().ToLower(), StringMatchType.ENDSWITH.ToString().ToLower(), StringMatchType.CONTAINS.ToString().ToLower(), StringMatchType.EQUALS.ToString().ToLower(), StringMatchType.REGEX.ToString().ToLower(), StringMatchType.INLIST.ToString().ToLower(), StringMatchType.NOT_EMPTY.ToString().ToLower() }));
		/// <summary>
		/// This set holds only upper case forms, so "LT" is an extended type but "lt" is not.
		/// NOT_EMPTY sits in the string match set instead.
		/// </summary>
		private static readonly ADHashSet extendedKeys = new ADHashSet((IEnumerable<string>) CollectionHelper.asList(new string[] { RANGE, LT, GT, GE, LE, REGEX_VALUE }));
		public static bool isExtendedStringMatchType(string str)
		{
			if (StringOperations.isEmpty(str))
			{
				return false;
			}

			return extendedKeys.contains(str);
		}

		public static bool isStringMatchType(string str)
		{
			if (StringOperations.isEmpty(str))
			{
				return false;
			}

			return stringMatchTypeKeys.contains(str);
		}
	}
}
