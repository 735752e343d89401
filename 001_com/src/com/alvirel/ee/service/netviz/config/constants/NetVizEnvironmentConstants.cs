/*
 * Holds the environment variable names for the NetViz service: the enabled switches, the config
 * refresh interval, the agent host, port, request timeouts and connection limit, and the maximum
 * counts of flow groups, call chain segments and links. The value of each constant is the same as
 * its own name.
 */
using System;

namespace com.alvirel.ee.service.netviz.config.constants
{
    public class NetVizEnvironmentConstants
    {
        
        public const String ALVIREL_NETVIZ_SERVICE_ENABLED = "ALVIREL_NETVIZ_SERVICE_ENABLED";
        public const String ALVIREL_NETVIZ_CONFIG_REFRESH_INTERVAL_SECONDS = "ALVIREL_NETVIZ_CONFIG_REFRESH_INTERVAL_SECONDS";
        public const String ALVIREL_NETVIZ_AGENT_HOST = "ALVIREL_NETVIZ_AGENT_HOST";
        public const String ALVIREL_NETVIZ_AGENT_PORT = "ALVIREL_NETVIZ_AGENT_PORT";
        public const String ALVIREL_NETVIZ_AGENT_REQUEST_TIMEOUT_MILLIS = "ALVIREL_NETVIZ_AGENT_REQUEST_TIMEOUT_MILLIS";
        public const String ALVIREL_NETVIZ_AGENT_ASYNC_REQUEST_TIMEOUT_MILLIS = "ALVIREL_NETVIZ_AGENT_ASYNC_REQUEST_TIMEOUT_MILLIS";
        public const String ALVIREL_NETVIZ_AGENT_MAX_CONNECTIONS = "ALVIREL_NETVIZ_AGENT_MAX_CONNECTIONS";
        public const String ALVIREL_NETVIZ_MAX_FLOWGROUPS = "ALVIREL_NETVIZ_MAX_FLOWGROUPS";
        public const String ALVIREL_NETVIZ_MAX_CALLCHAINSEGMENTS = "ALVIREL_NETVIZ_MAX_CALLCHAINSEGMENTS";
        public const String ALVIREL_NETVIZ_MAX_LINKS = "ALVIREL_NETVIZ_MAX_LINKS";
        public const String ALVIREL_NETVIZ_APPASSIST_ENABLED = "ALVIREL_NETVIZ_APPASSIST_ENABLED";
        
    }
}
