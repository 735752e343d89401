namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using DiscoveryNamingConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.DiscoveryNamingConfig;
	using MatchCriteria = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MatchCriteria;

	using TransactionEntryPointTypeHelper = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeHelper;

	/// <summary>
	/// String converter for Agent <seealso cref="AgentBusinessTransaction"/>  fields. Currently supports 
	/// <p>
	/// BT name
	/// BT ID
	/// BT entry point types
	/// BT component
	/// BT Match criteria name 
	/// BT Match criteria value
	/// </p>
	/// </summary>
	public class BTStringConverter
	{
		public enum ConversionType
		{
			NAME,
			ID,
			TYPE,
			TYPE_STRING,
			COMPONENT,
			MATCH_CRITERIA_TYPE,
			MATCH_CRITERIA_VALUE
		}

		/// <summary>
		/// Converts an <seealso cref="AgentBusinessTransaction"/> to a string based on the <seealso cref="ConversionType"/>. 
		/// For nulls, it returns null if the input <seealso cref="AgentBusinessTransaction"/> is null, and empty string otherwise
		/// <p>
		/// Here are the conversions supported.
		/// </p>
		/// <ul>
		///  <li>Name - returns the internal name of the BT</li>
		///  <li>Id - returns the id of the BT</li>
		///  <li> Type - returns the entry point type of the BT corresponding to the Controller's enum 
		///  <seealso cref="com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeHelper"/></li>
		///  <li> Type String - returns the entry point type of the BT as a string given by the Controller </li>
		///  <li> Component - returns the component id of the BT</li>
		///  <li> Match Criteria Type - returns the type of the match criteria, custom or automatic </li>
		///  <li> Match Criteria Value - returns the value of the match criteria meaning  ( custom match rule name, naming schemetype etc)</li>
		/// </ul>
		/// </summary>
		public static string convertBT(AgentBusinessTransaction input, ConversionType? conversionType)
		{
			// Null input is the only case that returns null; every other unknown case returns an
			// empty string.
			if (input == null)
			{
				return null;
			}
			if (conversionType != null)
			{
				switch (conversionType)
				{
					case ConversionType.NAME:
						return input.getInternalName();
					case ConversionType.ID:
						return System.Convert.ToString(input.getId());
					case ConversionType.TYPE:
						// Non-legacy entry point types are reported as the default legacy type,
						// for consumers that only know the legacy set.
						if (TransactionEntryPointTypeHelper.isLegacyType(input.getEntryPointType()))
						{
							return input.getEntryPointType();
						}
						return TransactionEntryPointTypeHelper.getDefaultLegacyType();
					case ConversionType.TYPE_STRING:
						return input.getEntryPointType();
					case ConversionType.COMPONENT:
						return System.Convert.ToString(input.getComponentId());
					case ConversionType.MATCH_CRITERIA_TYPE:
						// Having a match rule is what makes a BT custom; throws if
						// getMatchCriteria returns null.
						if (input.getMatchCriteria().getMatchRule() != null)
						{
							return "custom";
						}
						else
						{
							return "auto";
						}
					case ConversionType.MATCH_CRITERIA_VALUE:
						MatchCriteria matchCriteria = input.getMatchCriteria();
						// The rule name takes precedence; the naming scheme is used only for
						// automatically discovered BTs.
						if (matchCriteria.getMatchRule() != null)
						{
							return matchCriteria.getMatchRule().getName();
						}
						DiscoveryNamingConfig discoveryConfig = matchCriteria.getNamingConfig();
						if (discoveryConfig != null)
						{
							return discoveryConfig.getNamingSchemeType();
						}
						return "";
					default:
						return "";
				}
			}
			return "";
		}
	}

}
