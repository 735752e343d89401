/*
 * Maps POCO naming scheme types to naming scheme objects in a static table that the static
 * constructor fills once, and resolves a scheme name string through that table.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.naming;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco;
using com.alvirel.ee.util.csspecific.collections;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco
{
	public class POCONamingSchemeMappings
	{
		//POCO NamingScheme to the INamingScheme match
		internal static ADMap<POCONamingSchemeType, INamingScheme> namingSchemeMappings;

		static POCONamingSchemeMappings()
		{
			// The map must be created before addMapping runs, because addMapping writes into it.
			namingSchemeMappings = new ADHashMap<POCONamingSchemeType, INamingScheme>();
			addMapping();
		}

		public static void addMapping()
		{
			namingSchemeMappings.put(POCONamingSchemeType.SIMPLE_CLASS_NAME_AND_METHOD_NAME, new SimpleClassNameAndMethodNameNamingScheme());
		}

		public static INamingScheme getNamingScheme(string schemeName)
		{
			try
			{
				// If the helper yields no enum value, .Value throws; that and any other exception
				// falls through to the null return.
				return namingSchemeMappings.get(POCONamingSchemeTypeHelper.getEnumValue(schemeName).Value);
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
