using System.Reflection;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{

	using com.alvirel.ee.util.csspecific.collections;
	using GenericExitPointType = com.alvirel.ee.util.csspecific.frameworks.GenericExitPointType;
	using GenericExitPointTypeUtils = com.alvirel.ee.util.csspecific.frameworks.GenericExitPointTypeUtils;

    /// <summary>
    /// A set of helper methods for TransactionExitPointType and its compatible string names.
    /// </summary>
    internal class TransactionExitPointTypeHelperLanguageSpecific
	{
		//Ordering of this array allows us to do lookup by ordinal
		private static readonly TransactionExitPointType[] exitPointTypes;
		/// <summary>
		/// The size of the lookup table is set from the enum's value count.
		/// </summary>
		public static int getNumExitPoints()
		{
			return System.Enum.GetValues(typeof(TransactionExitPointType)).Length;
		}
		public static TransactionExitPointType getExitPointType(int ordinal)
		{
			return exitPointTypes[ordinal];
		}
		/// <summary>
		/// The array is indexed by enum integer values, so those values must run from 0 to N-1
		/// without gaps.
		/// </summary>
		static TransactionExitPointTypeHelperLanguageSpecific()
		{
			exitPointTypes = new TransactionExitPointType[getNumExitPoints()];
			//Loop dynamically to allow to support up until the end of the enum. We don't want to support types added after this block.
			foreach (TransactionExitPointType exitPoint in System.Enum.GetValues(typeof(TransactionExitPointType)))
			{
				exitPointTypes[(int) exitPoint] = exitPoint;
			}
		}

		/// <summary>
		/// Each attributed field in GenericExitPointTypes is keyed by its string value and records
		/// only whether it is synchronous. Fields without the attribute are skipped.
		/// </summary>
		public static void addGenericExitPointTypesToMap(ADMap<string, TransactionExitPointTypeHelper.TypeFields> typeNameVsTypeFields)
		{
			foreach (FieldInfo field in GenericExitPointTypeUtils.getGenericExitPointTypeFields(typeof(GenericExitPointTypes)))
			{
				object[] annotations = field.GetCustomAttributes(typeof(GenericExitPointType), true);
				if (annotations.Length > 0)
				{
					   object value = field.GetValue(null);
					if (value != null)
					{
						typeNameVsTypeFields.put(value.ToString(), new TransactionExitPointTypeHelper.TypeFields(((GenericExitPointType) annotations[0]).isSynchronous));
					}
				}
			}
		}
	}

}
