/*
 * Adapts the web service naming scheme table to INamingSchemeParser: a scheme type name is looked
 * up in WebServiceNamingSchemeMappings, yielding null for unknown or unparseable names.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming {
using INamingScheme = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.INamingScheme;
using INamingSchemeParser = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.INamingSchemeParser;

public class WebServiceNamingSchemeParser : INamingSchemeParser
{

	public virtual INamingScheme parseNamingScheme(string namingSchemeType)
	{
		return WebServiceNamingSchemeMappings.getNamingScheme(namingSchemeType);
	}
}

}
