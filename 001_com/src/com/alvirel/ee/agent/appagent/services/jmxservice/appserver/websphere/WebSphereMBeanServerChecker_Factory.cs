/*
 * Builds a new checker on each Get call for the dependency-injection container. The checker reads
 * system properties in its constructor, so every Get repeats that check and its logging.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.jmxservice.appserver.websphere
{
	public sealed class WebSphereMBeanServerChecker_Factory : dagger.@internal.Factory<WebSphereMBeanServerChecker>, IServiceProvider<WebSphereMBeanServerChecker>
	{
		public WebSphereMBeanServerChecker_Factory()
		{
		}

		public WebSphereMBeanServerChecker Get()
		{
			return new WebSphereMBeanServerChecker();
		}

		public static dagger.@internal.Factory<WebSphereMBeanServerChecker> create()
		{
			return new WebSphereMBeanServerChecker_Factory();
		}
	}

}
