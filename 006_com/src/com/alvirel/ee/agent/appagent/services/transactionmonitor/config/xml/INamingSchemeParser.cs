/*
 * Turns a naming scheme type string into an INamingScheme instance.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
	public interface INamingSchemeParser
	{
		INamingScheme parseNamingScheme(System.String namingSchemeType);
	}
}
