/*
 * Declares turning a naming scheme type string into an INamingScheme.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml {
	public interface INamingSchemeParser {
		INamingScheme parseNamingScheme(String namingSchemeType);
	}
}
