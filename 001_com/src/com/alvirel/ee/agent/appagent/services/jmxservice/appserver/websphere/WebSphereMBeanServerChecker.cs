/*
 * Decides once, in the constructor, whether the application server uses a special MBean server,
 * and from then on returns that cached answer. The answer comes from two system properties: it is
 * true when the MBean server builder property is exactly one space or empty, or when the force
 * flag parses as true. Both the raw setting and the result are logged at info level.
 */
using System;

using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

using com.alvirel.ee.util.io;
using com.alvirel.ee.util.logging;
using ILogger = AlviRel.Log.ILogger;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.appagent.services.jmxservice.appserver.websphere
{
	public class WebSphereMBeanServerChecker
	{
		
		private static readonly ILogger logger = new LazyLogger("com.alvirel.JMX.WebSphereMBeanServerChecker");
		private bool isWebSphereUsingSpecialMBeanServerValue;

		private const string FORCE_USING_CLASS_LOADER_FROM_BCI_ENGINE = "alvirel.websphere.jmx.classloader.from.bciengine";
		private const string WEBSPHERE_MBEAN_SERVER_SETTING = "javax.management.builder.initial";
		public WebSphereMBeanServerChecker()
		{
			checkWebSphereMBeanServer();
		}

		private void checkWebSphereMBeanServer()
		{
			string webSphereSettingValue = SystemUtils.getProperty(WEBSPHERE_MBEAN_SERVER_SETTING);
			// Equals is called on the literals, so a null setting matches neither of them. With
			// the property unset, the result depends only on the force flag, and that flag's parse
			// falls back to false.
			isWebSphereUsingSpecialMBeanServerValue = " ".Equals(webSphereSettingValue) || "".Equals(webSphereSettingValue) || StringOperations.safeParseBoolean(SystemUtils.getProperty(FORCE_USING_CLASS_LOADER_FROM_BCI_ENGINE), false);

logger.Info($"{WEBSPHERE_MBEAN_SERVER_SETTING} = [ {webSphereSettingValue}]")
;

logger.Info($"WebSphere is using a special MBean server [{isWebSphereUsingSpecialMBeanServerValue}]");
		}

		public virtual bool isWebSphereUsingSpecialMBeanServer()
		{
			return isWebSphereUsingSpecialMBeanServerValue;
		}

		public virtual string getWebSphereMBeanClass()
		{
			return "com/ibm/websphere/pmi/stat/StatDescriptor";
		}
	}
}
