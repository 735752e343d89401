using System.Reflection;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{

	using AgentType = com.alvirel.ee.controller.api.constants.AgentType;
	using com.alvirel.ee.util.csspecific.collections;
	using GenericEntryPointType = com.alvirel.ee.util.csspecific.annotations.GenericEntryPointType;
	using GenericEntryPointTypeUtils = com.alvirel.ee.util.csspecific.frameworks.GenericEntryPointTypeUtils;
	using AgentVersion = com.alvirel.ee.util.version.AgentVersion;

	/// <summary>
	/// A set of helper methods for TransactionEntryPointType and its compatible string names.
	/// </summary>
	internal class TransactionEntryPointTypeHelperLanguageSpecific
	{
		//Ordering of this array allows us to do lookup by ordinal
		private static readonly TransactionEntryPointType[] entryPointTypes;
		public static int getNumEntryPoints()
		{
			return System.Enum.GetValues(typeof(TransactionEntryPointType)).Length;
		}
		public static TransactionEntryPointType getEntryPointType(int ordinal)
		{
			return entryPointTypes[ordinal];
		}
		/// <summary>
		/// The array is indexed by each enum value's integer, so the enum values must be 0 to N-1
		/// without gaps. Any value at or above N would throw here.
		/// </summary>
		static TransactionEntryPointTypeHelperLanguageSpecific()
		{
			entryPointTypes = new TransactionEntryPointType[getNumEntryPoints()];
			//Loop dynamically to allow to support up until the end of the enum. We don't want to support types added after this block.
			foreach (TransactionEntryPointType entryPoint in System.Enum.GetValues(typeof(TransactionEntryPointType)))
			{
				entryPointTypes[(int) entryPoint] = entryPoint;
			}
		}

		/// <summary>
		/// Adds to the given map all the entryPointTypeName to TypeFields.
		/// </summary>
		/// <param name="entryPointTypeToField"> Adds to this map </param>
		public static void setTypeFieldsFromAnnotation(ADMap<string, TransactionEntryPointTypeHelper.TypeFields> entryPointTypeToField, ADMap<string, ADHashSet<AgentType>> entryPointTypeToAgentTypes)
		{
			// Only the fields carrying GenericEntryPointType are registered. The field value is
			// the map key, so a duplicate value replaces an earlier entry.
			foreach (FieldInfo field in GenericEntryPointTypeUtils.getGenericEntryPointTypeFields(typeof(TransactionEntryPointTypeString)))
			{
				object[] annotations = field.GetCustomAttributes(typeof(GenericEntryPointType), true);
				if (annotations.Length > 0)
				{
					   object value = field.GetValue(null);
					if (value != null)
					{
						GenericEntryPointType annotation = (GenericEntryPointType) annotations[0];
						// The agentTypes text is looked up in the supplied map. An agent type name
						// that is missing there gives whatever get returns for an absent key.
						entryPointTypeToField.put(value.ToString(), new TransactionEntryPointTypeHelper.TypeFields(annotation.isAutoDiscoveryEnabled, annotation.isLegacyType, entryPointTypeToAgentTypes.get(annotation.agentTypes), new AgentVersion(annotation.supportedVersion)));
					}
				}
			}
		}

		/// <summary>
		/// This is the legacy entry point type name for this platform, matching the POCO field in
		/// TransactionEntryPointTypeString.
		/// </summary>
		public static string getDefaultLegacyType()
		{
			return "POCO";
		}
	}
}
