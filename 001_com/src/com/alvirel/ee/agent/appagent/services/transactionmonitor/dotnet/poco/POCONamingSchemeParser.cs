/*
 * Implements the naming scheme parser for POCO entry points by delegating to the static mapping
 * table, so an unknown or failing scheme name yields null.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco
{
	public class POCONamingSchemeParser : INamingSchemeParser
	{
		public POCONamingSchemeParser()
		{
		}

		public virtual INamingScheme parseNamingScheme(string namingSchemeType)
		{
			return POCONamingSchemeMappings.getNamingScheme(namingSchemeType);
		}
	}
}
