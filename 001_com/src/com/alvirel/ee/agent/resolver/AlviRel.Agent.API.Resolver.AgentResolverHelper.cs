/*
 * Treats a config file as existing only when the path equals "controller-info.xml" exactly; the
 * file system is not checked.
 */
namespace com.alvirel.ee.agent.resolver {
	public class AgentResolverHelper {
		private const string CONTROLLER_INFO_XML = "controller-info.xml";
		public static bool configFileExists(string path) {
			return path == CONTROLLER_INFO_XML;
		}

	}

}
