/*
 * Builds the standalone agent configuration. Load reads a JSON file into a StandaloneAgentConfig,
 * or starts from an empty one when no path is given, and then overlays values found under property
 * or environment-variable names. It then validates the merged result, publishes a few values as
 * system properties and logs a masked dump. Overrides run before validation, so the checks always
 * see the merged values. Any failed check or thrown exception makes Load return null rather than a
 * partial configuration.
 */
using System;
using AlviRel.Log;
using Newtonsoft.Json;
using System.IO;
using com.alvirel.ee.util.system;
using System.Linq;
using AlviRel.Agent.Conf.Standalone;

namespace AlviRel.Agent.Configurations
{
    internal static class StandaloneConfigLoader
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.StandaloneConfigLoader");

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, logging one warning for it. A
        /// proxy section is optional, but once present it needs a host and a nonzero port. If it
        /// also has authentication, that needs all three of username, password and domain. Tier and
        /// node names are not checked here.
        /// </summary>
        static bool IsValidConfig(StandaloneAgentConfig config)
        {
            if (config == null)
            {
                Log.Warn("Failed to load standalone agent config. Detail error: empty config");
                return false;
            }

            if (config.application == null)
            {
                Log.Warn("Failed to load standalone agent config. Detail error: missing application section");
                return false;
            }

            if (config.controller == null)
            {
                Log.Warn("Failed to load standalone agent config. Detail error: missing controller section");
                return false;
            }

            if (config.controller.proxy != null)
            {
                if (config.controller.proxy.host == null)
                {
                    Log.Warn("Failed to load standalone agent config. Detail error: missing proxy host section");
                    return false;
                }

                // A port of 0 counts as missing, whether it came from an absent JSON field left at
                // the int default or from ALVIREL_PROXY_PORT=0.
                if (config.controller.proxy.port == 0)
                {
                    Log.Warn("Failed to load standalone agent config. Detail error: missing proxy port section");
                    return false;
                }

                if (config.controller.proxy.authentication != null)
                {
                    if (config.controller.proxy.authentication.username == null ||
                        config.controller.proxy.authentication.password == null ||
                        config.controller.proxy.authentication.domain == null)
                    {
                        Log.Warn("Failed to load standalone agent config. Detail error: missing required field in proxy authentication section");
                        return false;
                    }
                }
            }

            // TLS 1.2 is only accepted together with ssl, whichever source set either flag.
            if (config.controller.enable_tls12 && !config.controller.ssl)
            {
                Log.Warn("Inconsistent configuration values - TLS 12 is enabled but SSL is not enabled");
                return false;
            }

            if (string.IsNullOrEmpty(config.application.name))
            {
                Log.Warn("Failed to retrieve standalone agent config. Detail error: missing application name");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for an invalid config and for any exception, such as a missing file or
        /// malformed JSON. A null or empty path means every value must come from the overrides.
        /// </summary>
        public static StandaloneAgentConfig Load(string configPath)
        {
            try
            {
                StandaloneAgentConfig config;

                if (string.IsNullOrEmpty(configPath))
                {
                    Log.Info("Unable to find config file, environment variable config will be applied");
                    config = new StandaloneAgentConfig();
                }
                else
                {
                    using (var reader = File.OpenText(configPath))
                    {
                        // A file holding the JSON literal null deserializes to null; the override
                        // step then does nothing, and validation reports an empty config.
                        config = (StandaloneAgentConfig)new JsonSerializer().Deserialize(reader, typeof(StandaloneAgentConfig));
                    }
                }

                // Must precede IsValidConfig so that an application name or controller value
                // supplied only by the environment can satisfy the checks.
                ApplyEnvironmentConfiguration(config);

                if (!IsValidConfig(config))
                {
                    return null;
                }
                
                // Runs only after validation, so system properties are published only for an
                // accepted configuration.
                PropagateJavaSystemProperties(config);
                PrintConfigurationToLog(config);
                return config;
            }
            catch (Exception e)
            {
                // configPath may be null here when the failure happened on the override-only path.
                Log.Warn($"Failed to load standalone agent config from {configPath}. Detail error {e}");
                return null;
            }
        }

        /// <summary>
        /// The masked string is built only when info logging is on, so disabled logging skips the
        /// formatting cost.
        /// </summary>
        static void PrintConfigurationToLog(StandaloneAgentConfig conf)
        {
            if (Log.IsInfoEnabled)
            {
                var configDebug = conf.ToStringMaskedSensitiveData();
                Log.Info(configDebug);
            }
        }

        static void PropagateJavaSystemProperties(StandaloneAgentConfig conf)
        {
            if (conf == null)
            {
                return;
            }

            if (conf.application != null)
            {
                // bool.ToString writes "True" or "False", and it is set even when reusenodename
                // was never configured.
                SystemUtils.SetSystemProperty("alvirel.agent.reuse.nodeName", conf.application.reusenodename.ToString());

                if (!string.IsNullOrEmpty(conf.application.nodenameprefix))
                {
                    SystemUtils.SetSystemProperty("alvirel.agent.reuse.nodeName.prefix", conf.application.nodenameprefix);
                }
            }

            if (conf.analytics != null)
            {
                var analyticsUriBuilder = new UriBuilder("http://localhost:9090/v2/sinks/bt");

                if (!string.IsNullOrEmpty(conf.analytics.host))
                {
                    analyticsUriBuilder.Host = conf.analytics.host;
                }

                // -1 means "not set", which keeps port 9090 from the default URL.
                if (conf.analytics.port != -1)
                {
                    analyticsUriBuilder.Port = conf.analytics.port;
                }

                analyticsUriBuilder.Scheme = conf.analytics.ssl ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;

                SystemUtils.SetSystemProperty("alvirel.analytics.agent.url", analyticsUriBuilder.Uri.AbsoluteUri);
            }
        }

        /// <summary>
        /// Each setting is overwritten only when a lookup yields a usable value. An unparsable int
        /// or bool leaves the file's value in place. Controller and application settings try a
        /// dotted property name first and then the environment-style names. Analytics, proxy, TLS
        /// and certificate settings have upper-case names only.
        /// </summary>
        static void ApplyEnvironmentConfiguration(StandaloneAgentConfig origConf)
        {
            if (origConf == null)
            {
                return;
            }

            //----------------------------
            // Controller Level section
            //----------------------------

            // Controller Attributes
            if (TryGetPropertyString(out var controllerHostName,
                "alvirel.controller.hostName",
                "ALVIREL_CONTROLLER_HOST_NAME"))
            {
                origConf.WithController().host = controllerHostName;
            }

            if (TryGetPropertyInt(out var controllerPort,
                "alvirel.controller.port",
                "ALVIREL_CONTROLLER_PORT"))
            {
                origConf.WithController().port = controllerPort;
            }

            if (TryGetPropertyBool(out var controllerSslEnabled,
                "alvirel.controller.ssl.enabled",
                "ALVIREL_CONTROLLER_SSL_ENABLED"))
            {
                origConf.WithController().ssl = controllerSslEnabled;
            }

            if (TryGetPropertyString(out var controllerAccountName,
                "alvirel.agent.accountName",
                "ALVIREL_AGENT_ACCOUNT_NAME"))
            {
                origConf.WithController().account = controllerAccountName;
            }

            if (TryGetPropertyString(out var controllerAccountAccessKey,
                "alvirel.agent.accountAccessKey",
                "ALVIREL_AGENT_ACCOUNT_ACCESS_KEY"))
            {
                origConf.WithController().password = controllerAccountAccessKey;
            }

            //----------------------------
            // Application Level section
            //----------------------------

            // Application Attributes
            if (TryGetPropertyString(out var applicationName,
                "alvirel.agent.applicationName",
                "ALVIREL_AGENT_APPLICATION_NAME"))
            {
                origConf.WithApplication().name = applicationName;
            }

            if (TryGetPropertyString(out var applicationTierName,
                "alvirel.agent.tierName",
                "ALVIREL_AGENT_TIER_NAME"))
            {
                origConf.WithApplication().tier = applicationTierName;
            }

            if (TryGetPropertyString(out var applicationNodeName,
                "alvirel.agent.nodeName",
                "ALVIREL_AGENT_NODE_NAME"))
            {
                origConf.WithApplication().node = applicationNodeName;
            }

            // Three names are tried in order, and the first one that is set decides the value.
            if (TryGetPropertyBool(out var applicationReuseNodeName,
                "alvirel.agent.reuse.nodeName",
                "ALVIREL_JAVA_AGENT_REUSE_NODE_NAME",
                "ALVIREL_AGENT_REUSE_NODE_NAME"))
            {
                origConf.WithApplication().reusenodename = applicationReuseNodeName;
            }

            if (TryGetPropertyString(out var applicationReuseNodeNamePrefix,
                "alvirel.agent.reuse.nodeName.prefix",
                "ALVIREL_JAVA_AGENT_REUSE_NODE_NAME_PREFIX",
                "ALVIREL_AGENT_REUSE_NODE_NAME_PREFIX"))
            {
                origConf.WithApplication().nodenameprefix = applicationReuseNodeNamePrefix;
            }

            //----------------------------
            // Analytics Level section
            //----------------------------

            // Analytics Attributes
            if (TryGetPropertyString(out var analyticsHost,
                "ALVIREL_ANALYTICS_HOST_NAME"))
            {
                origConf.WithAnalytics().host = analyticsHost;
            }

            if (TryGetPropertyInt(out var analyticsPort,
                "ALVIREL_ANALYTICS_PORT"))
            {
                origConf.WithAnalytics().port = analyticsPort;
            }

            if (TryGetPropertyBool(out var analyticsSsl,
                "ALVIREL_ANALYTICS_SSL_ENABLED"))
            {
                origConf.WithAnalytics().ssl = analyticsSsl;
            }

            //----------------------------
            // Proxy Level section
            //----------------------------

            // Controller Proxy Attributes
            if (TryGetPropertyString(out var controllerProxyHost,
                "ALVIREL_PROXY_HOST_NAME"))
            {
                origConf.WithController().WithProxy().host = controllerProxyHost;
            }

            if (TryGetPropertyInt(out var controllerProxyPort,
                "ALVIREL_PROXY_PORT"))
            {
                origConf.WithController().WithProxy().port = controllerProxyPort;
            }

            // Either name can supply the proxy user; the first is preferred.
            if (TryGetPropertyString(out var controllerProxyAuthUsername,
                "ALVIREL_PROXY_AUTH_NAME",
                "ALVIREL_PROXY_AUTH_USER"))
            {
                origConf.WithController().WithProxy().WithAuthentication().username = controllerProxyAuthUsername;
            }

            if (TryGetPropertyString(out var controllerProxyAuthPassword,
                "ALVIREL_PROXY_AUTH_PASSWORD"))
            {
                origConf.WithController().WithProxy().WithAuthentication().password = controllerProxyAuthPassword;
            }

            if (TryGetPropertyString(out var controllerProxyAuthDomain,
                "ALVIREL_PROXY_AUTH_DOMAIN"))
            {
                origConf.WithController().WithProxy().WithAuthentication().domain = controllerProxyAuthDomain;
            }

            //----------------------------
            // Other Level section
            //----------------------------

            if (TryGetPropertyBool(out var enableTls12,
                "ALVIREL_ENABLE_TLS_12"))
            {
                origConf.WithController().enable_tls12 = enableTls12;
            }

            if (TryGetPropertyString(out var certFilePath,
                "ALVIREL_CONTROLLER_SSL_CERTFILE"))
            {
                origConf.WithController().SslCertificateFile = certFilePath;
            }

            if (TryGetPropertyString(out var certDirPath,
                "ALVIREL_CONTROLLER_SSL_CERTDIR"))
            {
                origConf.WithController().SslCertificateDirectory = certDirPath;
            }
        }

        /// <summary>
        /// Stops at the first name whose lookup is non-null, even if that value is empty. An empty
        /// first value therefore ends the search and returns false without consulting later names.
        /// For example, "" then "x" returns false with result "". result holds the last value
        /// looked up, even when the method returns false.
        /// </summary>
        private static bool TryGetPropertyString(out string result, params string[] envVariables)
        {
            result = null;
            foreach (string env in envVariables)
            {
                result = SystemUtils.getProperty(env);
                if (result != null)
                {
                    break;
                }
            }
            return !string.IsNullOrEmpty(result);
        }

        /// <summary>
        /// Returns false, with result 0, when no name is set or the text is not a whole int. For
        /// example, "8090" gives 8090 and true, while "80a" gives false.
        /// </summary>
        private static bool TryGetPropertyInt(out int result, params string[] envVariables)
        {
            TryGetPropertyString(out string str, envVariables);
            return int.TryParse(str, out result);
        }

        /// <summary>
        /// bool.TryParse accepts only "true" or "false", ignoring case, so "1" or "yes" fail and
        /// leave the existing value untouched.
        /// </summary>
        private static bool TryGetPropertyBool(out bool result, params string[] envVariables)
        {
            TryGetPropertyString(out string str, envVariables);
            return bool.TryParse(str, out result);
        }
    }
}
