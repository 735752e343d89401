using System;

namespace com.alvirel.ee.agent.appagent
{
    using AgentSystemUtil = com.alvirel.ee.agent.util.AgentSystemUtil;
    using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
    using LazyLogger = AlviRel.Log.LazyLogger;

    /// <summary>
    /// Holds the agent deployment mode, resolved once from settings when the type is first used.
    /// </summary>
    public static class AgentMode
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.AgentMode");
        private const string AGENT_DEPLOYMENT_MODE_PROPERTY = "agent.deployment.mode";
        private const string AGENT_DEPLOYMENT_MODE_ENVVAR = "AGENT_DEPLOYMENT_MODE";
        private const string OPENTELEMETRY_ENABLED_PROPERTY = "alvirel.opentelemetry.enabled";
        private const string OPENTELEMETRY_ENABLED_ENVVAR = "ALVIREL_OPENTELEMETRY_ENABLED";

        /// <summary>
        /// Agent modes.
        /// </summary>
        private enum Mode
        {
            TORLELIN,
            HYBRID,
            DUAL,
            SPLUNK
        }

        /// <summary>
        /// Current Agent mode.
        /// </summary>
        private static readonly Mode? mode;

        static AgentMode()
        {
            // Looks up the property first and the environment variable by name; null means neither
            // is set.
            string str = AgentSystemUtil.getProperty(AGENT_DEPLOYMENT_MODE_PROPERTY, AGENT_DEPLOYMENT_MODE_ENVVAR, "Agent deployment mode", Log);
            if (str == null)
            {
                // With no explicit mode, the OpenTelemetry flag chooses DUAL; an unset or
                // unparsable flag counts as false and gives TORLELIN.
                mode = StringOperations.safeParseBoolean(AgentSystemUtil.getProperty(OPENTELEMETRY_ENABLED_PROPERTY, OPENTELEMETRY_ENABLED_ENVVAR, "OpenTelemetry enabled", Log), false) ? Mode.DUAL : Mode.TORLELIN;
            }
            else
            {
                // Matching ignores case, so "Hybrid" and "HYBRID" both select HYBRID.
                switch (str.ToLower())
                {
                    case "torlelin":
                        mode = Mode.TORLELIN;
                        break;
                    case "hybrid":
                        mode = Mode.HYBRID;
                        break;
                    case "dual":
                        mode = Mode.DUAL;
                        break;
                    case "splunk":
                        mode = Mode.SPLUNK;
                        break;
                    default:
                        // An unknown value is logged and falls back to TORLELIN instead of failing
                        // startup.
                        Log.Warn($"Invalid Agent mode specified: {str}");
                        mode = Mode.TORLELIN;
                        break;
                }
            }
            Log.Info($"Using {mode} mode");
        }

        /// <summary>
        /// Only the checks for HYBRID, DUAL and SPLUNK are exposed; TORLELIN is what remains when
        /// all three are false.
        /// </summary>
        public static bool isHybrid()
        {
            return mode == Mode.HYBRID;
        }

        /// <summary>
        /// Returns true if the agent is in dual mode, false otherwise.
        /// </summary>
        /// <returns>True if the mode is dual, false otherwise</returns>
        public static bool isDual()
        {
            return mode == Mode.DUAL;
        }

        public static bool isSplunk()
        {
            return mode == Mode.SPLUNK;
        }
    }
}
