/*
 * Builds an agent identity from given XML file paths, saves it, and reads one back from an input
 * stream.
 */
using System;

namespace com.alvirel.ee.agent.configuration.identity
{
	public interface IIdentityManager
	{
		AgentIdentity configureInstance(params System.String[] xmlFile);

		void saveAgentIdentity(AgentIdentity instanceInfo);

		AgentIdentity getAgentIdentity(AlviRel.Utils.Wrappers.InputStream inStream);
	}
}
