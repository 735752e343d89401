/*
 * Locates the folder where the agent keeps its configuration and logs, then reads, validates,
 * checksums, backs up and writes the XML configuration file under it. The constructor resolves
 * that root once and derives the Config and Logs paths from it. UseAzureDataFolder can later move
 * only the data path. Loading reads the file, deserializes it with schema validation, runs the
 * credential step, then MergeConfiguration lets system properties and environment variables
 * override file values. Saving blanks sensitive credentials when the secure flag is set, writes
 * the file and runs the credential step again.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Runtime.Versioning;
using System.Xml.Schema;
using System.Xml.Serialization;
using AlviRel.Agent.Conf.Types;
using AlviRel.Common;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using Microsoft.Win32;

namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// An instance fixes its paths at construction. Only RootDataPath can change afterwards,
    /// through UseAzureDataFolder.
    /// </summary>
    public class ConfigurationLoader
    {
        /// <summary>
        /// Key under HKEY_LOCAL_MACHINE that is read for the folder override and opened for writing
        /// when the upgrade status value is removed.
        /// </summary>
        public const string SoftwareAlviRelDotnetAgent = @"Software\AlviRel\dotNet Agent";
        /// <summary>
        /// Value deleted under that key when no non-empty config file is found at the resolved
        /// root.
        /// </summary>
        public const string ConfigUpgradeStatusName = "ConfigUpgradeStatus";
        /// <summary>
        /// Also used as the registry value name read under SoftwareAlviRelDotnetAgent.
        /// </summary>
        public const string DotNetAgentFolder = "DotNetAgentFolder";  // environment variable name
        /// <summary>
        /// Environment variable read by UseAzureDataFolder. Its value is used only if it is an
        /// absolute path.
        /// </summary>
        private const string AzureLocalProgramData = "ProgramData";

        // rootPath FOLDER is where the agent will store configs and logs 
        // It can be specified by either an env Var "DotNetAgentFolder" or
        //  - HKEY_LOCAL_MACHINE\Software\AlviRel\dotNet Agent::DotNetAgentFolder (REG_SZ, enterprise configuration)
        //  - $(ALLUSERSPROFILE)\AlviRel\DotNetAgent (default configuration)
        // (ALLUSERSPROFILE is typically c:\ProgramData)
        // This value can also be explicitly set by passing a nonempty rootStoragePathHint to the constructor.
        private string _rootDataPath;
        /// <summary>
        /// Resolved once in the constructor and never changed. The Config, Logs and backup paths
        /// are all built from it, unlike _rootDataPath.
        /// </summary>
        private readonly string _rootStoragePath;
        /// <summary>
        /// Full path to current config.xml
        /// [rootPath]\Config\config.xml
        /// </summary>
        private readonly string _configurationFile;
        /// <summary>
        /// Folder containing current config.xml
        /// [rootPath]\Config\
        /// </summary>
        private readonly string _configurationDir;
        /// <summary>
        /// Folder where agent can write log files
        /// [rootPath]\Logs\
        /// </summary>
        private readonly string _logDir;
        /// <summary>
        /// One instance shared by all loaders. It produces the SHA-1 digest behind
        /// GetAgentConfigurationChecksum.
        /// </summary>
        private static readonly HashAlgorithm HashAlgorithm = System.Security.Cryptography.SHA1.Create();
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Agent.Conf.ConfigurationLoader");

        /// <summary>
        /// These relative names end in a backslash so Path.Combine appends them under the root. The
        /// backup folder sits inside the Config folder.
        /// </summary>
        public const String ConfigurationDirectoryName = @"Config\";
        public const String ConfigurationBackupDirectoryName = @"Config\Backup\";
        public const String ConfigurationFileName = "config.xml";
        /// <summary>
        /// Name of the embedded manifest resource holding the schema that config.xml is validated
        /// against.
        /// </summary>
        public const String ConfigurationFileSchema = "AlviRelAgentConfiguration.xsd";
        public const String LogDirectoryName = @"Logs\";

        public string RootStoragePath { get { return _rootStoragePath; } }
        /// <summary>
        /// Equal to RootStoragePath unless UseAzureDataFolder changed it on an Azure web app.
        /// </summary>
        public string RootDataPath { get { return _rootDataPath; } }
        public string ConfigurationFile { get { return _configurationFile; } }
        public string ConfigurationDir { get { return _configurationDir; } }
        public string LogDir { get { return _logDir; } }

        /// <summary>
        /// A non-null hint skips every other lookup and is used as the root as given.
        /// </summary>
        public ConfigurationLoader(String rootStoragePathHint = null)
        {
            // The root must be resolved first because the paths below are derived from it. The
            // data path starts equal to it.
            _rootStoragePath = InitializeDotNetAgentFolder(rootStoragePathHint);
            _rootDataPath = _rootStoragePath;
            _configurationFile = GetConfigurationFile(_rootStoragePath);
            _configurationDir = GetConfigurationDir(_rootStoragePath);
            _logDir = GetLogDir(_rootStoragePath);
        }

        /// <summary>
        /// Only on an Azure web app, points RootDataPath at a fixed subfolder of the folder named
        /// by the ProgramData environment variable. Configuration and log paths are not affected. A
        /// ConfigurationException from the lookup is logged and leaves the data path as it was.
        /// </summary>
        public void UseAzureDataFolder()
        {
            try
            {
                if (SystemInformation.IsAzureWebApp())
                {
                    string azureLocalProgramDataFolder = LoadAzureLocalProgramDataFolderFromEnvironmentVariable();
                    _rootDataPath = Path.Combine(azureLocalProgramDataFolder, "AlviRel");
                }
            }
            catch (ConfigurationException ex)
            {
                // The inner exception holds the original failure that the environment lookup
                // wrapped.
                Log.Error(ex.InnerException, ex.Message);
            }

        }

        // Very basic validation of the configured rootPath
        // For prior installations the valid configuration file must exist.
        // This will validate that the 'rootPath' is valid to enable the UI to provide feedback when the configured rootPath 
        // is invalid.
        /// <summary>
        /// Returns the path to the directory where accessible to the agent where the agent can establish state.
        /// This location is high-trust (does not contain user data - only agent capabilities).
        /// </summary>
        /// <param name="rootStoragePathHint">*Optional* Explicitly supply the location for the directory that stores the 
        /// configuration file.  This value is used if it is non-null.</param>
        /// <returns></returns>
        private string InitializeDotNetAgentFolder(String rootStoragePathHint = null)
        {
            try
            {
                // Default identifed for scenario when no other configuration location is identified
                string rootStoragePath;
                if (SystemInformation.IsAzureWebApp())
                {
                    // On Azure the order is the explicit hint, then the DotNetAgentFolder
                    // variable, then App_Data\AlviRel under the app base directory. The registry
                    // is never consulted here.
                    rootStoragePath = rootStoragePathHint ?? LoadDotNetAgentFolderFromEnvironmentVariable() ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"App_Data\AlviRel");
                }
                else
                {
                    // Outside Azure the first non-null source wins: hint, then registry (Windows
                    // only), then the DotNetAgentFolder variable, then the common application data
                    // default. For example, with no hint and no registry value but
                    // DotNetAgentFolder=D:\Agent, the root is D:\Agent.
                    rootStoragePath = rootStoragePathHint ??
                                                  (OsPlatformUtils.IsWindows ? LoadDotNetAgentFolderFromAlviRelRegistry() : null)
                                                  ?? LoadDotNetAgentFolderFromEnvironmentVariable()
                                                  ?? LoadDotNetAgentFolderFromDefaultLocation();
                    // A config file counts as present only if it exists and is longer than zero
                    // bytes, so an empty file is treated like a missing one.
                    var configFileExistsAtRootStoragePath = false;
                    var configurationFile = default(String);
                    if (!String.IsNullOrEmpty(rootStoragePath))
                    {
                        configurationFile = GetConfigurationFile(rootStoragePath);
                        if (File.Exists(configurationFile) && new FileInfo(configurationFile).Length > 0)
                            configFileExistsAtRootStoragePath = true;
                    }

                    // Opening the key for writing needs write access to HKEY_LOCAL_MACHINE.
                    // DeleteValue is told not to throw when the value is absent, so repeated runs
                    // behave the same.
                    if (!configFileExistsAtRootStoragePath && OsPlatformUtils.IsWindows)
                    {
                        // We have to remove the registry override to default in this case
                        using (var configVersionKey = Registry.LocalMachine.OpenSubKey(SoftwareAlviRelDotnetAgent, true))
                        {
                            if (configVersionKey != null)
                                configVersionKey.DeleteValue(ConfigUpgradeStatusName, false);
                        }
                    }
                }
                return rootStoragePath;
            }
            catch (ConfigurationException ex)
            {
                // A ConfigurationException from any helper in the chain ends resolution here. The
                // error is logged and null is returned without trying the later sources.
                Log.Error(ex.InnerException, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns the ProgramData variable only when it is a non-empty absolute path. A relative
        /// value such as Data returns null, just like an unset one.
        /// </summary>
        private static string LoadAzureLocalProgramDataFolderFromEnvironmentVariable()
        {
            try
            {
                string azureLocalProgramDataFolder = Environment.GetEnvironmentVariable(AzureLocalProgramData);
                if (!string.IsNullOrEmpty(azureLocalProgramDataFolder))
                {
                    if (Path.IsPathRooted(azureLocalProgramDataFolder))
                    {
                        return azureLocalProgramDataFolder;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ConfigurationException("Exception loading AzureLocalProgramData path from environment variable [ProgramData]", ex);
            }

            return null;
        }

        /// <summary>
        /// Unset, empty or relative values return null so the caller's ?? chain moves on. For
        /// example, D:\Agent is returned but Agent is not.
        /// </summary>
        private static string LoadDotNetAgentFolderFromEnvironmentVariable()
        {
            try
            {
                string envRoot = Environment.GetEnvironmentVariable(DotNetAgentFolder);
                if (!string.IsNullOrEmpty(envRoot))
                {
                    if (Path.IsPathRooted(envRoot))
                    {
                        return envRoot;
                    }
                }
            }
            catch (Exception ex)
            {
                // Wrapping the error in ConfigurationException lets the callers' catch blocks log
                // it.
                throw new ConfigurationException(string.Format("Exception loading DotNetAgentFolder configuration from environment variable [{0}]", DotNetAgentFolder), ex);
            }

            return null;
        }

        /// <summary>
        /// Opens the local machine key read-only. A missing key, a missing value (which defaults to
        /// empty), or an empty or relative value all return null.
        /// </summary>
        [SupportedOSPlatform("windows")]
        private static string LoadDotNetAgentFolderFromAlviRelRegistry()
        {
            try
            {
                using (RegistryKey alviRel = Registry.LocalMachine.OpenSubKey(SoftwareAlviRelDotnetAgent, false))
                {
                    // This key does not exist typically; it is an alternate location
                    if (alviRel == null)
                    {
                        return null;
                    }

                    // The cast throws if the stored value is not a string, for example a DWORD.
                    // That error is wrapped below.
                    string regRoot = (string)alviRel.GetValue(DotNetAgentFolder, "");
                    if (!string.IsNullOrEmpty(regRoot))
                    {
                        if (Path.IsPathRooted(regRoot))
                        {
                            return regRoot;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ConfigurationException(string.Format("Exception loading DotNetAgentFolder configuration from Registry [{0}]", SoftwareAlviRelDotnetAgent), ex);
            }

            return null;
        }

        /// <summary>
        /// Default behavior is to allProgramData unelevated applications or services to read/write configuration files at this location.
        /// </summary>
        /// <returns></returns>
        private static String LoadDotNetAgentFolderFromDefaultLocation()
        {
            // Both parts are declared outside the try so the error message can show how far the
            // lookup got. Either may still be null there.
            string allProgramData = null;
            string dotNetAgentFolderData = null;
            try
            {
                allProgramData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                dotNetAgentFolderData = @"AlviRel\DotNetAgent\";
                // The relative folder ends in a backslash, so Config and Logs names append cleanly
                // beneath the combined path.
                return Path.Combine(allProgramData, dotNetAgentFolderData);
            }
            catch (Exception ex)
            {
                throw new ConfigurationException(String.Format("Exception loading DotNetAgentFolder from default location '{0}\\{1}'", allProgramData, dotNetAgentFolderData), ex);
            }
        }

        /// <summary>
        /// Returns true only for an existing, non-empty file that parses and passes schema
        /// validation. Any loading exception is logged as a warning and yields false, and the
        /// parsed object is discarded.
        /// </summary>
        private static bool TestLoadAgentConfigurationFile(String configurationFile)
        {
            if (!File.Exists(configurationFile))
                return false;
            else if (new FileInfo(configurationFile).Length <= 0)
                return false;

            try
            {
                LoadAgentConfiguration(configurationFile);
                Log.Info($"'{configurationFile}' passed validation.");
                return true;
            }
            catch (Exception ex)
            {
                Log.Warn(ex, $"'{configurationFile}' failed validation.");
            }

            return false;
        }
        /// <summary>
        /// Returns null if the checksum could not be computed
        /// </summary>
        /// <returns></returns>
        public string GetAgentConfigurationChecksum()
        {
            try
            {
                // Hashes the file bytes and formats them as lowercase hex with the dashes removed,
                // so bytes 0A FF become 0aff, giving 40 characters for SHA-1. A missing or locked
                // file lands in the catch and returns null.
                using (var dataStream = File.OpenRead(ConfigurationFile))
                {
                    var checksum = BitConverter.ToString(HashAlgorithm.ComputeHash(dataStream)).Replace("-", "").ToLower();
                    Log.Trace($"Hash of configuration file {ConfigurationFile} is: {checksum}");
                    _lastChecksumFailed = false;
                    return checksum;
                }
            }
            catch (Exception ex)
            {
                // The first failure after a success is logged at Info. Further consecutive
                // failures drop to Trace so a caller that keeps polling does not flood the log.
                Log.Log(_lastChecksumFailed ? LogLevel.Trace : LogLevel.Info, $"Unable to obtain hash of configuration file {ConfigurationFile} due to: {ex}");
                _lastChecksumFailed = true;
                return null;
            }
        }
        /// <summary>
        /// Set only by GetAgentConfigurationChecksum, where it chooses the log level of the next
        /// failure.
        /// </summary>
        private bool _lastChecksumFailed = false;

        public bool BackupCurrentConfiguration()
        {
            try
            {
                // GetBackupDir returns a full file path stamped with the current UTC time to the
                // second. Each backup therefore gets its own file unless two run within the same
                // second.
                FileInfo backupTarget = new FileInfo(GetBackupDir(_rootStoragePath));

                if (!backupTarget.Directory.Exists)
                {
                    Directory.CreateDirectory(backupTarget.DirectoryName);
                }
                // Overwrite is allowed because a second backup within the same second reuses the
                // name. A missing config.xml throws here and is reported as a failed backup.
                File.Copy(this.ConfigurationFile, backupTarget.FullName, true);
                _lastBackupCurrentConfigFailed = false;
            }
            catch (Exception ex)
            {
                Log.Log(_lastBackupCurrentConfigFailed ? LogLevel.Trace : LogLevel.Info, $"Unable to backup current config {ConfigurationFile} due to: {ex}");
                _lastBackupCurrentConfigFailed = true;
            }
            // The flag is set on both paths above, so the return value reflects only this attempt.
            return !_lastBackupCurrentConfigFailed;
        }

        /// <summary>
        /// Reads and validates the file at ConfigurationFile, then applies the overrides. Parsing
        /// and validation exceptions propagate to the caller.
        /// </summary>
        public AlviRelAgentType LoadAgentConfiguration()
        {
            return MergeConfiguration(LoadAgentConfiguration(ConfigurationFile));
        }

        public static AlviRelAgentType LoadAgentConfiguration(String configurationFile)
        {
            // XmlResolver is null so external entities and DTD references in the file are not
            // fetched.
            using (XmlReader xmlTextReader = new XmlTextReader(configurationFile) { XmlResolver = null })
            {
                return LoadAgentConfiguration(xmlTextReader);
            }
        }

        /// <summary>
        /// Validation happens during deserialization. With ValidationType.Schema and no
        /// ValidationEventHandler on the settings, a schema violation throws
        /// XmlSchemaValidationException out of Deserialize.
        /// </summary>
        public static AlviRelAgentType LoadAgentConfiguration(XmlReader configFileReader)
        {
            AlviRelAgentType alviRelAgentType = null;
            // CloseInput means that disposing the validating reader also closes the reader passed
            // in.
            XmlReaderSettings readerSettings = new XmlReaderSettings { CloseInput = true };
            readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
            readerSettings.ValidationType = ValidationType.Schema;

            // The configurationFile schema resource is defined in the same namespace as this variable.  No obvious way to access the 
            // namespace of a class programctically
            XmlSchema schema = null;
            // This name must match the manifest resource name exactly as embedded in the assembly
            // holding AlviRelAgentType.
            using (var stream = typeof(AlviRelAgentType).Assembly.GetManifestResourceStream(ConfigurationFileSchema))
            {
                // Because a handler is supplied, errors in reading the schema itself are logged
                // instead of thrown.
                schema = XmlSchema.Read(stream, schema_ValidationEventHandler);
            }
            readerSettings.Schemas.Add(schema);

            using (XmlReader validatingReader = XmlReader.Create(configFileReader, readerSettings))
            {
                // xmlSerializer has cache optimizations for constructorswith  type arg
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (AlviRelAgentType));
                alviRelAgentType = xmlSerializer.Deserialize(validatingReader) as AlviRelAgentType;
            }
            // The credential step runs on every deserialized object. In the instance overload it
            // runs before MergeConfiguration.
            ManagedCredentialsCrypto.LoadSecuredCredentials(alviRelAgentType);
            return alviRelAgentType;
        }

        /// <summary>
        /// Returns the root element of config.xml as plain XML, with no schema validation, no
        /// overrides and no credential step.
        /// </summary>
        public XmlNode LoadAgentConfigurationAsXmlNode()
        {
            Log.Info($"Reading configuration file: {ConfigurationFile}");
            XmlDocument xmlDocument = new XmlDocument {XmlResolver = null};
            xmlDocument.Load(ConfigurationFile);
            return xmlDocument.DocumentElement;
        }

        private static void schema_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            Log.Error("Error reading schema file: " + e.Message);
        }

        public void SaveAgentConfiguration(AlviRelAgentType config)
        {
            // Check whether secure flag is set to true;
            // If secure flag is set, security sensitive configs should be blank in config.xml
            if (config.Controller != null && config.Controller.SecureSpecified == true && config.Controller.Secure == true) {
                Log.Info("secure flag set to true. Account and proxy sensitive credentials will not be saved in configuration file.");
                ManagedCredentialsCrypto.NullifyConfigFileSensitiveCredentials(config);
            }
            Log.Info($"Saving configuration file: {ConfigurationFile}");
            // Creates the Config folder if needed. The StreamWriter then replaces any existing
            // config.xml completely.
            Directory.CreateDirectory(this.ConfigurationDir);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(AlviRelAgentType));
            using (StreamWriter writer = new StreamWriter(this.ConfigurationFile))
            {
                xmlSerializer.Serialize(writer, config);
            }
            // Runs the same credential step as loading on the object just written, so it matches a
            // freshly loaded configuration.
            ManagedCredentialsCrypto.LoadSecuredCredentials(config);
        }

        /// <summary>
        /// Checks existence only. Unlike root resolution, a zero-length file still counts here.
        /// </summary>
        public bool AgentConfigurationExists()
        {
            return File.Exists(this.ConfigurationFile);
        }

        [SupportedOSPlatform("windows")]
        public static bool IsAdmin()
        {
            // NOTE: without elevation, this will always be @false calls will fail.
            System.Security.Principal.WindowsPrincipal pricipal = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());
            return pricipal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }


        private static string GetConfigurationDir(string rootStoragePath)
        {
            return Path.Combine(rootStoragePath, ConfigurationDirectoryName);
        }

        /// <summary>
        /// For example, root D:\Agent gives D:\Agent\Config\config.xml. Path.Combine adds the
        /// separator when the root lacks one.
        /// </summary>
        private static string GetConfigurationFile(string rootStoragePath)
        {
            return Path.Combine(rootStoragePath, Path.Combine(ConfigurationDirectoryName, ConfigurationFileName));
        }

        private static string GetLogDir(string rootStoragePath)
        {
            return Path.Combine(rootStoragePath, LogDirectoryName);
        }

        private static string GetBackupDir(string rootStoragePath)
        {
            // Builds Config\Backup\config-<time>.xml from the universal sortable UTC format, with
            // colons turned into hyphens and the space into two hyphens. The result has the shape
            // config-yyyy-MM-dd--HH-mm-ssZ.xml, which is a valid file name.
            return Path.Combine(rootStoragePath, ConfigurationBackupDirectoryName + string.Format(@"config-{0}.xml", DateTime.UtcNow.ToString("u").Replace(":", "-").Replace(" ", "--")));
        }
        
        /// <summary>
        /// Overrides file values with system properties for host, port, SSL, account and
        /// application, then with environment variables for proxy and TLS 1.2. A null input returns
        /// null. A missing Controller is created so the overrides have somewhere to go.
        /// </summary>
        static AlviRelAgentType MergeConfiguration(AlviRelAgentType xmlConfig)
        {
            if (xmlConfig == null)
                return null;
            if (xmlConfig.Controller == null)
            {
                xmlConfig.Controller = new ControllerType();
            }
            // Skip_Sysprops, when set and specified, stops everything below, including the
            // environment variable overrides.
            if (xmlConfig.Controller.Skip_SyspropsSpecified && xmlConfig.Controller.Skip_Sysprops)
            {
                // do not add any configurations through these system properties, just return the xmlConfig
                return xmlConfig;
            }
            var hn = PropertyUtil.GetProperty("alvirel.controller.hostName");
            if (!string.IsNullOrEmpty(hn))
            {
                xmlConfig.Controller.Host = hn;
            }

            var port = "";
            var portValid = false;
            port = PropertyUtil.GetProperty("alvirel.controller.port");
            int iPort;
            // A port override must be an integer. For example, 8443 sets Port and PortSpecified,
            // while abc or an unset property leaves the file value.
            portValid = int.TryParse(port, out iPort);
            if (!string.IsNullOrEmpty(port) && portValid)
            {
                xmlConfig.Controller.Port = iPort;
                xmlConfig.Controller.PortSpecified = true;
            }

            bool bSsl;
            var ssl = "";
            var sslValid = false;
            ssl = PropertyUtil.GetProperty("alvirel.controller.ssl.enabled");
            // bool.TryParse accepts true or false in any letter case. Other text such as yes is
            // ignored.
            sslValid = bool.TryParse(ssl, out bSsl);
            if (!string.IsNullOrEmpty(ssl) && sslValid)
            {
                xmlConfig.Controller.Ssl = bSsl;
                xmlConfig.Controller.SslSpecified = true;
            }

            var acctName = PropertyUtil.GetProperty("alvirel.agent.accountName");
            var acctPswd = PropertyUtil.GetProperty("alvirel.agent.accountAccessKey");
            // The account element is created only if a name or an access key is given. Each field
            // is overwritten only when its own property is present.
            if (!string.IsNullOrEmpty(acctName) || !string.IsNullOrEmpty(acctPswd))
            {
                if (xmlConfig.Controller.Account == null)
                {
                    xmlConfig.Controller.Account = new ControllerTypeAccount();
                }
                if (!string.IsNullOrEmpty(acctName))
                {
                    xmlConfig.Controller.Account.Name = acctName;
                }
                if (!string.IsNullOrEmpty(acctPswd))
                {
                    xmlConfig.Controller.Account.Password = acctPswd;
                }
            }

            var appName = PropertyUtil.GetProperty("alvirel.agent.applicationName");
            if (!string.IsNullOrEmpty(appName))
            {
                if (xmlConfig.Controller.Application == null)
                {
                    xmlConfig.Controller.Application = new ControllerTypeApplication();
                }
                if (!string.IsNullOrEmpty(appName))
                {
                    xmlConfig.Controller.Application.Name = appName;
                }
            }
            var proxyHostName = Environment.GetEnvironmentVariable("ALVIREL_PROXY_HOST_NAME");
            // Any non-empty host enables the proxy, creating the proxy element if the file had
            // none.
            if (!string.IsNullOrEmpty(proxyHostName))
            {
                if (xmlConfig.Controller.Proxy == null)
                {
                    xmlConfig.Controller.Proxy = new ControllerTypeProxy();
                }
                xmlConfig.Controller.Proxy.Enabled = true;
                xmlConfig.Controller.Proxy.Host = proxyHostName;
            }

            var proxyPort = Environment.GetEnvironmentVariable("ALVIREL_PROXY_PORT");
            if (!string.IsNullOrEmpty(proxyPort))
            {
                if (xmlConfig.Controller.Proxy == null)
                {
                    xmlConfig.Controller.Proxy = new ControllerTypeProxy();
                }
                xmlConfig.Controller.Proxy.Enabled = true;
                int proxyEnvPort = 0;
                // Unlike the controller port, a non-numeric proxy port is not ignored. TryParse
                // leaves 0, which is stored, and the proxy is still enabled.
                int.TryParse(proxyPort, out proxyEnvPort);
                xmlConfig.Controller.Proxy.Port = proxyEnvPort;
            }
            var proxyAuthName = Environment.GetEnvironmentVariable("ALVIREL_PROXY_AUTH_NAME");
            // User name, password and domain each enable proxy authentication and create the proxy
            // and authentication elements on demand.
            if (!string.IsNullOrEmpty(proxyAuthName))
            {
                if (xmlConfig.Controller.Proxy == null)
                {
                    xmlConfig.Controller.Proxy = new ControllerTypeProxy();
                }
                if (xmlConfig.Controller.Proxy.Authentication == null)
                {
                    xmlConfig.Controller.Proxy.Authentication = new ControllerTypeProxyAuthentication();
                }
                xmlConfig.Controller.Proxy.Authentication.Enabled = true;
                xmlConfig.Controller.Proxy.Authentication.User_Name = proxyAuthName;
            }

            var proxyAuthPassword = Environment.GetEnvironmentVariable("ALVIREL_PROXY_AUTH_PASSWORD");
            if (!string.IsNullOrEmpty(proxyAuthPassword))
            {
                if (xmlConfig.Controller.Proxy == null)
                {
                    xmlConfig.Controller.Proxy = new ControllerTypeProxy();
                }
                if (xmlConfig.Controller.Proxy.Authentication == null)
                {
                    xmlConfig.Controller.Proxy.Authentication = new ControllerTypeProxyAuthentication();
                }
                xmlConfig.Controller.Proxy.Authentication.Enabled = true;
                xmlConfig.Controller.Proxy.Authentication.Password = proxyAuthPassword;
            }

            var proxyAuthDomain = Environment.GetEnvironmentVariable("ALVIREL_PROXY_AUTH_DOMAIN");
            if (!string.IsNullOrEmpty(proxyAuthDomain))
            {
                if (xmlConfig.Controller.Proxy == null)
                {
                    xmlConfig.Controller.Proxy = new ControllerTypeProxy();
                }
                if (xmlConfig.Controller.Proxy.Authentication == null)
                {
                    xmlConfig.Controller.Proxy.Authentication = new ControllerTypeProxyAuthentication();
                }
                xmlConfig.Controller.Proxy.Authentication.Enabled = true;
                xmlConfig.Controller.Proxy.Authentication.Domain = proxyAuthDomain;
            }

            var Enable_Tls12 = Environment.GetEnvironmentVariable("ALVIREL_ENABLE_TLS_12");
            if (!string.IsNullOrEmpty(Enable_Tls12))
            {
                // Any non-empty value marks the setting as specified. Text other than true or
                // false stores false.
                xmlConfig.Controller.Enable_Tls12Specified = true;
                bool.TryParse(Enable_Tls12, out bool cfgTls12); 
                xmlConfig.Controller.Enable_Tls12 = cfgTls12;
            }
            return xmlConfig;
        }

        /// <summary>
        /// Set by BackupCurrentConfiguration. It chooses the log level of the next failure and
        /// supplies the method's return value.
        /// </summary>
        private bool _lastBackupCurrentConfigFailed = false;
    }
}
