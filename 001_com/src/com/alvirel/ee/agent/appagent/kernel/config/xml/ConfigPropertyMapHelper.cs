/*
 * Opens an input stream on the file named by ConfigFileLocator.CONFIG_TEMPLATE, whatever map is
 * passed in.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
    public class ConfigPropertyMapHelper
	{
		internal static InputStream getResourceAsStreamForThisClassloader(ConfigPropertyMap configPropertyMap)
		{
			return new InputStream(new File(ConfigFileLocator.CONFIG_TEMPLATE));
		}
	}

}
