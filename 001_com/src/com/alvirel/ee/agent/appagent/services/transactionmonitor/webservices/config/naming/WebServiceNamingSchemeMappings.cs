/*
 * Maps each web service naming scheme type to one shared naming-scheme instance and resolves
 * scheme names to those instances. The static constructor builds the map and fills it through
 * addMapping before any member is used. getNamingScheme converts a name to its enum value through
 * the helper, looks up the matching instance and returns null if the conversion or lookup throws.
 * Every caller gets the same instance for a given type.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming {
using WebServiceNamingSchemeType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices.WebServiceNamingSchemeType;
using WebServiceNamingSchemeTypeHelper = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices.WebServiceNamingSchemeTypeHelper;

public class WebServiceNamingSchemeMappings
{
static WebServiceNamingSchemeMappings()
{
	namingSchemeMappings = new ADHashMap<WebServiceNamingSchemeType, AWebServiceNamingScheme>();
	addMapping();
}

internal static ADMap<WebServiceNamingSchemeType, AWebServiceNamingScheme> namingSchemeMappings;

public static void addMapping()
{
	namingSchemeMappings.put(WebServiceNamingSchemeType.OPERATION_NAME, new OperationNameNamingScheme());
	namingSchemeMappings.put(WebServiceNamingSchemeType.SERVICE_NAME_AND_PORT_NAME, new ServiceAndPortNameNamingScheme());
	namingSchemeMappings.put(WebServiceNamingSchemeType.SERVICE_NAME, new ServiceNameNamingScheme());
	namingSchemeMappings.put(WebServiceNamingSchemeType.SERVICE_PORT_AND_OPERATION_NAME, new ServicePortAndOperationNameNamingScheme());
	namingSchemeMappings.put(WebServiceNamingSchemeType.PORT_NAME_AND_OPERATION_NAME_SCHEME, new PortAndOperationNameNamingScheme());
	namingSchemeMappings.put(WebServiceNamingSchemeType.PORT_NAME, new PortNameNamingScheme());
	namingSchemeMappings.put(WebServiceNamingSchemeType.SERVICE_NAME_AND_OPERATION_NAME, new ServiceNameAndOperationNameNamingScheme());
	namingSchemeMappings.put(WebServiceNamingSchemeType.SERVICE_URL_NAME, new ServiceUrlNamingScheme());
}

public static AWebServiceNamingScheme getNamingScheme(string schemeName)
{
	try
	{
		WebServiceNamingSchemeType? schemeType = WebServiceNamingSchemeTypeHelper.getEnumValue(schemeName);
		// If the helper returns null, reading Value throws InvalidOperationException, which the
		// catch below turns into a null result.
		return namingSchemeMappings.get(schemeType.Value);
	}
	catch (Exception)
	{
		return null;
	}
}
}
}
