using System.IO;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	using AlviRel.Common.Translation;
	using IAgentInstallManager = com.alvirel.ee.agent.appagent.kernel.IAgentInstallManager;
	using File = AlviRel.Utils.Wrappers.File;

	/// <summary>
	/// Resolves config file names against the install manager's conf directory, with the base conf
	/// directory as fallback.
	/// </summary>
	public class ConfigFileLocator
	{
		private readonly IAgentInstallManager mgr;
		public const string CONTROLLER_INFO_XML = "controller-info.xml";

		public const string CONFIG_TEMPLATE = "app-agent-config-template.xml";

		public const string CUSTOM_ACTIVITY_CONFIG = "custom-activity-config.xml";

		public ConfigFileLocator(IAgentInstallManager manager)
		{
			mgr = manager;
		}

		/// <returns> Return controller config file. </returns>
		public string getControllerConfigFile()
		{
			return CONTROLLER_INFO_XML;
		}

		/// <returns> Return controller ADGlobal config file in conf folder. </returns>
		[JavaNotImplemented]
		public string getGlobalControllerConfigFile()
		{
			return null;
		}

		/// <returns> Gets the location of ADGlobal conf file. </returns>
		[JavaNotImplemented]
		public string getADGlobalControllerConfigFile()
		{
            return null;
        }

		/// <returns> Return controller config file to use. </returns>
		public File getAppAgentConfigFileToUse()
		{
			return getConfigFileUtility("app-agent-config.xml");
		}

		private File getConfigFileUtility(string configFile)
		{
			File configXmlFile = new File(Path.Combine(mgr.getConfDirectory(), configFile));
			// If the file is missing in the conf directory, the base conf path is returned whether
			// or not it exists; callers must still check exists().
			if (!configXmlFile.exists())
			{
				configXmlFile = new File(Path.Combine(mgr.getBaseConfDirectory(), configFile));
			}
			return configXmlFile;
		}
	}

}
