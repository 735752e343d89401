/*
 * Serves three known configuration file names from XML strings built into the code and never reads
 * the file system; any other name throws.
 */
using System;
using System.IO;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.util.xml;
using AlviRel.Utils.Wrappers;
using AlviRel.Utils.XML;

namespace com.alvirel.ee.agent.util.xml
{
	public class XmlDocumentFromFileProvier : IXmlDocumentFromFileProvier
	{
		public org.w3c.dom.Document getXmlDocumentFromFile(AlviRel.Utils.Wrappers.File file)
		{
			// Filename is compared by exact, case-sensitive string equality.
			if (file.Filename == "controller-info.xml")
			{
				return XMLParseUtility.getXmlDocumentFromString(AgentDotNetConfigXML.getControllerInfoXML());
			}
			else if (file.Filename == "app-agent-config-template.xml")
			{
				return XMLParseUtility.getXmlDocumentFromString(AgentDotNetConfigXML.getAppAgentConfigXML());
			}
			else if (file.Filename == "custom-activity-config.xml")
			{
				return XMLParseUtility.getXmlDocumentFromString(AgentDotNetConfigXML.getAppAgentCustomActivityConfigXML());
			}
			else
			{
				// Callers asking for any other file get NotImplementedException rather than null.
				throw new NotImplementedException("Reading xml from file is invalid for dotNet agents");
			}
		}
	}

}
