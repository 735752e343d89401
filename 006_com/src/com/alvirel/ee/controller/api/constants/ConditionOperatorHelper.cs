/*
 * Keeps a static table from each of six ConditionOperator values to three text forms: a plain
 * display name, a variant for baseline comparisons and a symbol. The static constructor fills the
 * table once before first use. Each of the three public getters looks up the operator and returns
 * one of those fields.
 */
using System;

namespace com.alvirel.ee.controller.api.constants
{

	using com.alvirel.ee.util.csspecific.collections;

	

	/// <summary>
	/// Contains metadata for <seealso cref="ConditionOperator"/>s.
	/// </summary>
	internal class ConditionOperatorHelper
	{

		/// <summary>
		/// This table is written only in the static constructor; afterwards the getters just read
		/// it.
		/// </summary>
		private static readonly ADMap<ConditionOperator, ConditionOperatorHelper> cos;

		static ConditionOperatorHelper()
		{
			cos = new ADHashMap<ConditionOperator, ConditionOperatorHelper>();
			cos.put(ConditionOperator.LESS_THAN, new ConditionOperatorHelper("less than", "less than", "<"));
			cos.put(ConditionOperator.LESS_THAN_EQUALS, new ConditionOperatorHelper("less than or equal to", "less than or equal to", "<="));
			cos.put(ConditionOperator.GREATER_THAN, new ConditionOperatorHelper("greater than", "greater than", ">"));
			cos.put(ConditionOperator.GREATER_THAN_EQUALS, new ConditionOperatorHelper("greater than or equal to", "greater than or equal to", ">="));
			// EQUALS and NOT_EQUALS read "within" and "not within" against a baseline, while the
			// four ordering operators use the same text for both display names.
			cos.put(ConditionOperator.EQUALS, new ConditionOperatorHelper("equal to", "within", "=="));
			cos.put(ConditionOperator.NOT_EQUALS, new ConditionOperatorHelper("not equal to", "not within", "!="));
		}

		/// <summary>
		/// All three getters call .Value on the argument, so a null operator throws
		/// InvalidOperationException instead of returning null; a null lookup result makes them
		/// return null.
		/// </summary>
		public static string getDisplayName(Nullable<ConditionOperator> conditionOperator)
		{
			ConditionOperatorHelper coh = cos.get(conditionOperator.Value);
			if (coh != null)
			{
				return coh.displayName;
			}
			return null;
		}

		public static string getDisplayNameForBaseline(Nullable<ConditionOperator> conditionOperator)
		{
			ConditionOperatorHelper coh = cos.get(conditionOperator.Value);
			if (coh != null)
			{
				return coh.displayNameForBaseline;
			}
			return null;
		}

		public static string getSymbolicName(Nullable<ConditionOperator> conditionOperator)
		{
			ConditionOperatorHelper coh = cos.get(conditionOperator.Value);
			if (coh != null)
			{
				return coh.symbolicName;
			}
			return null;
		}

		private readonly string displayName;
		private readonly string displayNameForBaseline;
		private readonly string symbolicName;

		/// <summary>
		/// The constructor is private, so instances exist only as entries in the table.
		/// </summary>
		private ConditionOperatorHelper(string displayName, string displayNameForBaseline, string symbolicName)
		{
			this.displayName = displayName;
			this.displayNameForBaseline = displayNameForBaseline;
			this.symbolicName = symbolicName;
		}
	}

}
