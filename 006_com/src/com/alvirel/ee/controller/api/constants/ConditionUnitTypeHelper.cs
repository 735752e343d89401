/*
 * Maps each of five ConditionUnitType values to a suffix string; the table is built once in the
 * static constructor and read through getDisplayName.
 */
using System;

namespace com.alvirel.ee.controller.api.constants
{

	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// Contains metadata for <seealso cref="ConditionUnitType"/> values.
	/// </summary>
	internal class ConditionUnitTypeHelper
	{

		private static readonly ADMap<ConditionUnitType, ConditionUnitTypeHelper> cuTypes;

		static ConditionUnitTypeHelper()
		{
			cuTypes = new ADHashMap<ConditionUnitType, ConditionUnitTypeHelper>();
			// ABSOLUTE maps to an empty suffix; the others begin with a space or a symbol, so
			// appending one to a number gives text such as "95th percentile" or "2 standard
			// deviation(s)".
			cuTypes.put(ConditionUnitType.ABSOLUTE, new ConditionUnitTypeHelper(""));
			cuTypes.put(ConditionUnitType.BASELINE_STANDARD_DEVIATION, new ConditionUnitTypeHelper(" standard deviation(s)"));
			cuTypes.put(ConditionUnitType.BASELINE_PERCENTAGE, new ConditionUnitTypeHelper("%"));
			cuTypes.put(ConditionUnitType.BASELINE_PERCENTILE, new ConditionUnitTypeHelper("th percentile"));
			cuTypes.put(ConditionUnitType.PARENT_ENTITY_PERCENTAGE, new ConditionUnitTypeHelper(" parent percentage"));
		}

		/// <summary>
		/// A null argument throws on .Value; a null lookup result returns null.
		/// </summary>
		public static string getDisplayName(Nullable<ConditionUnitType> conditionUnitType)
		{
			ConditionUnitTypeHelper cuth = cuTypes.get(conditionUnitType.Value);
			if (cuth != null)
			{
				return cuth.displayName;
			}
			return null;
		}

		private readonly string displayName;

		private ConditionUnitTypeHelper(string displayName)
		{
			this.displayName = displayName;
		}

	}

}
