/*
 * Resolves node-name reuse settings by checking a system property first, then a primary
 * environment variable, then a fallback environment variable, and logs whichever source supplies a
 * value. Lookups go through getPropertyWithFallback, which chains ReadPropertyFromSystemProperty
 * and ReadPropertyFromEnvVariable with null-coalescing, so the first non-null value wins and later
 * sources are not read. Each reader logs to the caller's logger when one is given, otherwise to
 * the class's own lazy logger. setNodeNameInAgent writes a node name into the shared DotNetAgent
 * configuration, and LibAgent holds environment variable names as constants.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.xml {
    using com.alvirel.ee.agent.appagent.kernel.config.xml;
    using AlviRel.Log;
    using com.alvirel.ee.util.system;
    using com.alvirel.ee.agent.resolver;
    using com.alvirel.ee.util.stringop;

    internal static class ConfigurationChannelHelper {
        /// <summary>
        /// Used only when a caller passes no logger.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.ConfigurationChannelHelper");
        private static string getPropertyWithFallback(string sysPropKey, string envVarKey, string envVarFallbackKey, string propertyName, AlviRel.Log.ILogger logger) {
            // Only null falls through the ?? chain, so an empty string from the system property
            // still stops the lookup and is returned.
            return ReadPropertyFromSystemProperty(sysPropKey, propertyName, logger) ?? ReadPropertyFromEnvVariable(envVarKey, propertyName, logger) ?? ReadPropertyFromEnvVariable(envVarFallbackKey, propertyName, logger);
        }

        private static string ReadPropertyFromSystemProperty(string sysPropKey, string propertyName, AlviRel.Log.ILogger logger) {
            string value = SystemUtils.getProperty(sysPropKey);
            // An absent property logs nothing, so a null return is silent.
            if (value != null) {
                string logMessage = $"Reading property [{propertyName}] from system property [{sysPropKey}]: [{value}]";
                if (logger != null) {
                    logger.Info(logMessage);
                }
                else {
                    ConfigurationChannelHelper.Log.Info(logMessage);
                }
            }
            return value;
        }

        /// <summary>
        /// Public with an optional logger so it can read a single variable outside the fallback
        /// chain.
        /// </summary>
        public static string ReadPropertyFromEnvVariable(string envVariableKey, string propertyName, AlviRel.Log.ILogger logger = null) {
            string value = SystemUtils.getenv(envVariableKey);
            if (value != null) {
                string logMessage = $"Reading property [{propertyName}] from environment variable [{envVariableKey}]: [{value}]";
                if (logger != null) {
                    logger.Info(logMessage);
                }
                else {
                    ConfigurationChannelHelper.Log.Info(logMessage);
                }
            }
            return value;
        }

        internal static bool isNodeNameReuseEnabled(AgentSystemProperties agentSystemProperties, AlviRel.Log.ILogger logger = null) {
            // Example: with the system property unset and ALVIREL_JAVA_AGENT_REUSE_NODE_NAME set
            // to "true", that value is parsed; false is passed as the parser's default.
            string propValue = getPropertyWithFallback("alvirel.agent.reuse.nodeName", "ALVIREL_JAVA_AGENT_REUSE_NODE_NAME", "ALVIREL_AGENT_REUSE_NODE_NAME", "reuse node name", logger);
            return StringOperations.safeParseBoolean(propValue, false);
        }

        internal static string getNodeReusePrefix(AgentSystemProperties agentSystemProperties, AlviRel.Log.ILogger logger = null) {
            // Returns null when none of the three sources is set, since no default is applied
            // here.
            return getPropertyWithFallback("alvirel.agent.reuse.nodeName.prefix", "ALVIREL_JAVA_AGENT_REUSE_NODE_NAME_PREFIX", "ALVIREL_AGENT_REUSE_NODE_NAME_PREFIX", "node name prefix", logger);
        }

        internal static void setNodeNameInAgent(string newNodeName) {
            // Writes shared agent configuration, so later readers of Configuration.NodeName see
            // the new value.
            DotNetAgent.Configuration.NodeName = newNodeName;
        }

        internal static string appendJvmPidIfPresent(string nameValuePairsNodeMetaInfo) {
            return nameValuePairsNodeMetaInfo;
        }
        internal static void writeBinaryToDisk(com.alvirel.ee.util.spi.IHttpExecutionResponse response, ConfigurationChannel configurationChannel)
        {
        }


        internal static bool controllerInfoTimestampChanged(ConfigurationChannel.PollingForConfigUpdate pollingForConfigUpdate)
        {
            return false;
        }

        /// <summary>
        /// The two REUSE constants equal the fallback keys written out above; changing one without
        /// the other makes them disagree.
        /// </summary>
        public static class LibAgent {
            public const string REUSE_NODENAME_ENV_VAR = "ALVIREL_AGENT_REUSE_NODE_NAME";
            public const string REUSE_NODE_PREFIX_ENV_VAR = "ALVIREL_AGENT_REUSE_NODE_NAME_PREFIX";
            public const string CONTROLLER_SSL_CERTFILE = "ALVIREL_CONTROLLER_SSL_CERTFILE";
            public const string CONTROLLER_SSL_CERTDIR = "ALVIREL_CONTROLLER_SSL_CERTDIR";
        }
    }



}
