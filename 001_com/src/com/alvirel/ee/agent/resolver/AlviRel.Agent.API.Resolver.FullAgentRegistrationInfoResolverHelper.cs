/*
 * Expands a property value through the configuration grammar resolver, with null passed through as
 * null. It also asks ConfigurationChannelHelper whether node name reuse is enabled, passing no
 * configuration object.
 */
using System;
using AlviRel.Agent.Conf.Grammar;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using AlviRel.Log;

namespace com.alvirel.ee.agent.resolver {
	internal class FullAgentRegistrationInfoResolverHelper {
		public static String getResolvedNameIfSystemProperty(String propValue) {
			if (propValue != null) {
				return GrammarResolver.Instance.ExpandText(propValue);
			} else {
				return null;
			}
		}

		public static bool isNodeNameReuseEnabled(ILogger logger) {
			return ConfigurationChannelHelper.isNodeNameReuseEnabled(null, logger);
		}
	}

}
