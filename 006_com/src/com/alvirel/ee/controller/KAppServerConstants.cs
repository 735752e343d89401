/*
 * Collects the controller's configuration property keys, fixed names and default values, and
 * exposes static getters that read those keys through SystemUtils.getProperty, falling back to a
 * default where one is supplied. Numeric and boolean getters parse the property text with Convert,
 * so a malformed value surfaces as an exception at the call site. Every directory getter, and the
 * connectors and keystore paths, builds on getControllerHomeDir or getControllerAppServerDir, so
 * all of those locations move when the home or app server property changes. The class keeps no
 * mutable state of its own, and setTssRollupTypeV0 is the only method that writes a property back.
 */
namespace com.alvirel.ee.controller
{
    using System;
    using System.Text;
    using AlviRel.Utils;
    using File = AlviRel.Utils.Wrappers.File;
    using SystemUtils = com.alvirel.ee.util.system.SystemUtils;

    /// <summary>
    /// These are properties that the controller uses.
    /// </summary>
    internal class KAppServerConstants
    {
        /// <summary>
        /// Five days expressed in minutes, 5 × 1440 = 7200, kept as the string "7200" because
        /// getDBAgentDeleteExpiredRecordMinutes passes it to getProperty as the text default. Being
        /// static readonly rather than const, it is computed once, when the class is initialized.
        /// </summary>
        private static readonly string DB_AGENT_DELETE_EXPIRED_RECORD_MINUTES_DEFAULT_VALUE = Convert.ToString(TimeUnit.DAYS.toMinutes(5L));
        /// <summary>
        /// Private keys are reachable only through the getters in this class; for example,
        /// isCactusTestingEnabled reads this one with a "false" default.
        /// </summary>
        private const string ALVIREL_CONTROLLER_CACTUS_TESTING_ENABLED = "alvirel.controller.cactus.testing.enabled";
        private const string ALVIREL_CONTROLLER_DB_PASSWORD = "alvirel.controller.db.password";
        private const string ALVIREL_CONTROLLER_DB_USER = "alvirel.controller.db.user";
        private const string ALVIREL_CONTROLLER_DB_URL = "alvirel.controller.db.url";

        public const string INSTRUMENTED_APP = "AlviRel Controller";
        public const string INSTRUMENTED_APP_COMPONENT = "App Server";
        public const string INSTRUMENTED_APP_COMPONENT_NODE = "Node1";

        public const string DEFAULT_PROCESS_MONITOR_NAME = "ProcessMonitor";
        public const string DEFAULT_SYSTEM_RESOURCE_MONITOR_NAME = "SystemResourceMonitor";

        public const string CONTROLLER_REALM = "controller_realm";

        public const string SYSTEM_USER_AND_ACCOUNT_NAME = "system@system";
        public const string AGENT_USER_NAME = "ralbevel-agent";
        public const string DBMON_DEDICATED_USERNAME = "dbmonservice";

        public const string SUPPORT_USER_NAME = "support-user";
        public const string SUPPORT_USER_DISPLAY_NAME = "Support User";
        public const string SUPPORT_ROLE_NAME = "Support User";

        public const int MAX_LENGTH_INTERNAL_USER_NAME = 240;

        /// <summary>
        /// The name used to identify the root user for the system user account.
        /// </summary>
        public const string SYSTEM_ROOT_USER_NAME = "root";

        public const string SYSTEM_ACCOUNT_NAME = "system";

        public const string SYSTEM_ACCOUNT_ID = "1";

        public const string SYSTEM_USER_NAME = "system";

        public const string MYSQL_WILDCHARD_CHAR = "%";

        public const string CONTROLLER_WEB_CONTEXT = "controller";
        /// <summary>
        /// Despite the DEFAULT_ prefix, both of these hold property key names, not default values.
        /// </summary>
        public const string DEFAULT_SMTP_RELAY_PORT = "alvirel.controller.smtp.relay.port";
        public const string DEFAULT_CONTROLLER_EMAIL_ADDRESS = "alvirel.controller.email";

        public const string DEFAULT_USER_NAME = "user1";
        public const string DEFAULT_ACCOUNT_NAME = "customer1";
        public const string DEFAULT_AGENT_PASSWORD = "<agent-password>";
        public const int DEFAULT_AGENT_PORT = 8293;

        public const string LINUX_USER_DATA_FILE = ".alvirel";
        public const string WINDOWS_USER_DATA_FILE = "alvirel.txt";
        /// <summary>
        /// Resolves to "/.alvirel", the file placed at the filesystem root.
        /// </summary>
        public const string LINUX_FULL_PATH_TO_USER_DATA_FILE = "/" + LINUX_USER_DATA_FILE;
        /// <summary>
        /// Resolves to "C:\alvirel.txt"; the doubled backslash is the C# escape for one.
        /// </summary>
        public const string WINDOWS_FULL_PATH_TO_USER_DATA_FILE = "C:\\" + WINDOWS_USER_DATA_FILE;

        /// <summary>
        /// The value under this key anchors getControllerHomeDir, and through it every
        /// home-relative path returned below.
        /// </summary>
        public const string CONTROLLER_HOME_PROPERTY_KEY = "alvirel.controller.home";

        public const string CONTROLLER_PROXY_HOST = "alvirel.controller.http.proxyHost";
        public const string CONTROLLER_PROXY_PORT = "alvirel.controller.http.proxyPort";
        public const string CONTROLLER_PROXY_USER = "alvirel.controller.http.proxyUser";
        public const string CONTROLLER_PROXY_PASSWORD_FILE = "alvirel.controller.http.proxyPasswordFile";

        public const string ENTITY_CONTEXT_LOGGER_XML_CONFIGURATION_FILE = "com.alvirel.entity.context.logger.xml.config.path";
        public const string ENTITY_CONTEXT_LOGGER_DEFAULT_XML_CONFIGURATION_FILE_NAME = "entity-context-logger-config.xml";

        // Encryption / Decryption
        public const string ENCRYPTION_SCHEME_SCS = "scs";

        public const string XML_BUILDER_REUSE = "alvirel.controller.xml.builder.reuse";

        public const string ANALYTICS_SCHEDULED_QUERIES_BATCH_SIZE = "analytics.scheduledqueries.batch.size";

        public const string CONTROLLER_APP_SERVER_DIR_PROPERTY = "alvirel.controller.appserver";

        public const string CONTROLLER_HOST_NAME_PROPERTY_KEY = "alvirel.controller.hostName";

        public const string CONTROLLER_PORT_PROPERTY_KEY = "alvirel.controller.port";
        public const string CONTROLLER_SERVICES_HOST_NAME_PROPERTY_KEY = "alvirel.controller.services.hostName";
        public const string CONTROLLER_SERVICES_PORT_PROPERTY_KEY = "alvirel.controller.services.port";
        public const string CONTROLLER_UI_DEEPLINK_URL = "alvirel.controller.ui.deeplink.url";

        public const int DEFAULT_CONTROLLER_PORT_VALUE = 8080;

        public const string CONTROLLER_HOST_SSL_ENABLED_PROPERTY_KEY = "alvirel.controller.ssl.enabled";
        public const string CONTROLLER_MAX_CRASH_LOGS_SIZE_PROPERTY_KEY = "alvirel.controller.max.crash.logs.size";

        public const string CONTROLLER_DISABLE_WINDOWS_WATCHDOG_PROPERTY_KEY = "alvirel.controller.disableWinMySQLWatchdog";

        public const string CONTROLLER_DATABASE_WINDOWS_SERVICE_NAME_PROPERTY_KEY = "alvirel.controller.database.windowsServiceName";
        public const string DEFAULT_CONTROLLER_DATABASE_WINDOWS_SERVICE_NAME = "AlviRel Database";

        /// <summary>
        /// Holds the key "line.separator", not a separator character.
        /// </summary>
        public const string LINE_SEPARATOR = "line.separator";
        public const string COLON = ":";

        /* controller event flush period */
        public const string CONTROLLER_EVENT_FLUSH_PERIOD_SECONDS_KEY = "alvirel.controller.event.flush.period.seconds";
        /// <summary>
        /// These are the default and inclusive bounds for getControllerEventFlushPeriodSeconds. The
        /// default is text so it can go straight to getProperty, and it must itself lie within
        /// 3..30 because it is also the fallback for out-of-range values.
        /// </summary>
        public const string CONTROLLER_EVENT_FLUSH_PERIOD_DEFAULT_VALUE = "15";
        public const int CONTROLLER_EVENT_FLUSH_PERIOD_MAX_VALUE = 30;
        public const int CONTROLLER_EVENT_FLUSH_PERIOD_MIN_VALUE = 3;

        public const string DB_AGENT_DOWN_AFTER_SECONDS_KEY = "alvirel.controller.dbagent.down.after.seconds";
        private const string DB_AGENT_DOWN_AFTER_SECONDS_DEFAULT_VALUE = "45";

        public const string DB_AGENT_RECORD_EXPIRY_MINUTES_KEY = "alvirel.controller.dbagent.config.request.record.expiry.minutes";
        public const string DB_AGENT_DELETE_EXPIRED_RECORD_MINUTES_KEY = "alvirel.controller.dbagent.delete.expired.record.minutes";
        public const string DB_AGENT_RECORD_EXPIRY_MINUTES_DEFAULT_VALUE = "120";

        public static File getControllerHomeDir()
        {
            // Joins the home property with a "." child, so the result names the home directory
            // itself.
            return new File(SystemUtils.getProperty(CONTROLLER_HOME_PROPERTY_KEY), ".");
        }

        public static int getControllerEventFlushPeriodSeconds()
        {
            // Non-numeric text makes Convert.ToInt32 throw FormatException before the range check
            // runs.
            int eventFlushPeriodSeconds = Convert.ToInt32(SystemUtils.getProperty(CONTROLLER_EVENT_FLUSH_PERIOD_SECONDS_KEY, CONTROLLER_EVENT_FLUSH_PERIOD_DEFAULT_VALUE));
            // Out-of-range values are not clamped to the nearest bound but replaced by the
            // default: 2 and 45 both become 15, while 3 and 30 pass through unchanged.
            if ((eventFlushPeriodSeconds < CONTROLLER_EVENT_FLUSH_PERIOD_MIN_VALUE) || (eventFlushPeriodSeconds > CONTROLLER_EVENT_FLUSH_PERIOD_MAX_VALUE))
            {
                eventFlushPeriodSeconds = Convert.ToInt32(CONTROLLER_EVENT_FLUSH_PERIOD_DEFAULT_VALUE);
            }
            return eventFlushPeriodSeconds;
        }

        public static int getDBAgentDownAfterSeconds()
        {
            // Unlike the flush period, this value gets no range check: any integer text is
            // returned as is, and non-numeric text throws.
            return Convert.ToInt32(SystemUtils.getProperty(DB_AGENT_DOWN_AFTER_SECONDS_KEY, DB_AGENT_DOWN_AFTER_SECONDS_DEFAULT_VALUE));
        }

        public static int getDBAgentRecordExpiryMinutes()
        {
            return Convert.ToInt32(SystemUtils.getProperty(DB_AGENT_RECORD_EXPIRY_MINUTES_KEY, DB_AGENT_RECORD_EXPIRY_MINUTES_DEFAULT_VALUE));
        }

        public static int getDBAgentDeleteExpiredRecordMinutes()
        {
            return Convert.ToInt32(SystemUtils.getProperty(DB_AGENT_DELETE_EXPIRED_RECORD_MINUTES_KEY, DB_AGENT_DELETE_EXPIRED_RECORD_MINUTES_DEFAULT_VALUE));
        }

        public static File getAppAgentOperationLogsDir()
        {
            // Each directory getter re-reads the home property on every call, so a changed
            // property takes effect without any caching.
            return new File(getControllerHomeDir(), "app_agent_operation_logs");
        }

        public static File getDBAgentOperationLogsDir()
        {
            return new File(getControllerHomeDir(), "db_agent_operation_logs");
        }

        public static File getMachineAgentOperationLogsDir()
        {
            return new File(getControllerHomeDir(), "machine_agent_operation_logs");
        }

        public static File getAgentBinariesDir()
        {
            return new File(getControllerHomeDir(), "agent_binaries");
        }

        public static File getAppAgentCrashLogsDir()
        {
            return new File(getControllerHomeDir(), "app_agent_crash_logs");
        }

        public static string getControllerHost()
        {
            try
            {
                // C# evaluates the default argument first, so getLocalHostName runs, and can fail,
                // even when the services host property is set.
                return SystemUtils.getProperty(CONTROLLER_SERVICES_HOST_NAME_PROPERTY_KEY, SystemUtils.getLocalHostName());
            }
            catch (Exception e)
            {
                // A failure from either lookup is rethrown as a general Exception, with the
                // original kept as the inner exception.
                throw new Exception("Bad controller host value", e);
            }
        }

        public static string getControllerDbUrl(string defaultDbUrl)
        {
            // The caller supplies the fallback URL, so this getter has no built-in default.
            return SystemUtils.getProperty(ALVIREL_CONTROLLER_DB_URL, defaultDbUrl);
        }

        public static string getControllerDbUser()
        {
            // When the key is unset, the user name falls back to CONTROLLER_WEB_CONTEXT, which is
            // "controller".
            return SystemUtils.getProperty(ALVIREL_CONTROLLER_DB_USER, CONTROLLER_WEB_CONTEXT);
        }

        public static bool isCactusTestingEnabled()
        {
            // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
            // FormatException for any other text.
            return Convert.ToBoolean(SystemUtils.getProperty(ALVIREL_CONTROLLER_CACTUS_TESTING_ENABLED, "false"));
        }

        public static string getConnectorsRootDir()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Builds <home><separator>lib<separator>connectors from the home directory's string
            // form, with File.separator between the parts.
            stringBuilder.Append(getControllerHomeDir().ToString() + File.separator);
            stringBuilder.Append("lib" + File.separator + "connectors");
            return stringBuilder.ToString();
        }

        public static string getProxyHost()
        {
            return SystemUtils.getProperty(KAppServerConstants.CONTROLLER_PROXY_HOST);
        }

        public static int? getProxyPort()
        {
            string proxyPortProp = SystemUtils.getProperty(KAppServerConstants.CONTROLLER_PROXY_PORT);
            // An unset port yields null rather than a default, so callers can tell an unconfigured
            // port from a set one; non-numeric text throws FormatException.
            return proxyPortProp == null ? (int?)null : Convert.ToInt32(proxyPortProp);
        }

        public static string getProxyUser()
        {
            return SystemUtils.getProperty(KAppServerConstants.CONTROLLER_PROXY_USER);
        }

        public static string getProxyPasswordFile()
        {
            return SystemUtils.getProperty(KAppServerConstants.CONTROLLER_PROXY_PASSWORD_FILE);
        }

        public static bool? isTssAggregatorEnabled()
        {
            // The result is never null, because Convert.ToBoolean returns a plain bool; an unset
            // key reads as enabled.
            return Convert.ToBoolean(SystemUtils.getProperty("alvirel.controller.tss.aggregator", "true"));
        }

        public static bool isTssRollupTypeV0()
        {
            return Convert.ToBoolean(SystemUtils.getProperty("alvirel.controller.tss.rollup.v0", "false"));
        }

        public static void setTssRollupTypeV0(bool flag)
        {
            // bool.ToString writes "True" or "False", and isTssRollupTypeV0 parses either
            // case-insensitively, so a set followed by a get round-trips.
            SystemUtils.setProperty("alvirel.controller.tss.rollup.v0", Convert.ToBoolean(flag).ToString());
        }

        public static File getControllerAppServerDir()
        {
            // Without the property, the app server directory is the relative path "./".
            return new File(SystemUtils.getProperty(CONTROLLER_APP_SERVER_DIR_PROPERTY, "./"));
        }

        public static string getScsKeyStoreFileName()
        {
            // Returns the keystore location under the home directory as an absolute path string
            // rather than a File.
            return new File(getControllerHomeDir(), ".torlelin.scskeystore").getAbsolutePath();
        }

        public static File getControllerAppServerConfigDir()
        {
            return new File(getControllerAppServerDir(), "/config/");
        }

        public static File getEntityContextLoggerXmlConfigurationFile()
        {
            // The default path is computed before getProperty is called, so
            // getDefaultFileLocationAbsolutePath runs even when the key is set.
            return new File(SystemUtils.getProperty(ENTITY_CONTEXT_LOGGER_XML_CONFIGURATION_FILE, getDefaultFileLocationAbsolutePath()));
        }

        private static string getDefaultFileLocationAbsolutePath()
        {
            // Joins the absolute config directory with the default file name, so the result
            // follows the app server directory property, or "./" when it is unset.
            File tmpFile = new File(getControllerAppServerConfigDir().getAbsolutePath(), ENTITY_CONTEXT_LOGGER_DEFAULT_XML_CONFIGURATION_FILE_NAME);
            return tmpFile.getAbsolutePath();
        }
    }
}
