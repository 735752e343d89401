using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceProcess;
using System.Timers;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using AlviRel.Agent.Conf.Types;
using AlviRel.Agent.Log;
using Microsoft.Win32;
using NLog;
using static System.String;

namespace AlviRel.Agent.Conf
{
    public class ConfigurationLoader
    {
        public const string SoftwareAlviRelDotnetAgent = @"Software\AlviRel\dotNet Agent";
        public const string ConfigUpgradeStatusName = "ConfigUpgradeStatus";

        public const string ConfigurationDir = "Config\\";
        public const string ConfigurationBackupDir = "Config\\Backup\\";
        public const string ConfigurationFileName = "config.xml";
        public const string ConfigurationFileSchema = "AlviRelAgentConfiguration.xsd";

        private static Logger __logger;
        /// <summary>
        /// Created on first use, so the static constructor can log through it.
        /// </summary>
        private static Logger _logger => __logger ?? (__logger = AgentInformation.GetLogger(
                                                          nameof(ConfigurationLoader)));
        
        private static string _rootStoragePath;

        private static bool _checksumErrorLogged;
        private static bool _backupErrorLogged;

        public static string RootStoragePath
        {
            get => _rootStoragePath;
            private set
            {
                // Case-insensitive, so the same folder spelled in another case does not rewrite
                // the registry or the file path.
                if (string.Compare(_rootStoragePath, value, StringComparison.OrdinalIgnoreCase) == 0)
                    return;

                try
                {
                    // The new path is taken first, so a registry that cannot be written (no admin
                    // rights) only loses the remembered value and the error is only logged.
                    ConfigurationFile = Path.Combine(value, Path.Combine(ConfigurationDir, ConfigurationFileName));
                    _rootStoragePath = value;
                    SaveRootStoragePathToRegistry(value);
                }
                catch (Exception e)
                {
                    _logger.Log(LogLevel.Error, Format("{0}.RootStoragePath", nameof(ConfigurationLoader)), e);
                }
            }
        }

        public static string ConfigurationFile;

        static ConfigurationLoader() {
            try
            {
                // Runs once per AppDomain. It may move or replace an invalid configuration file
                // before any caller uses the class.
                _rootStoragePath = GetProperRootStoragePath();
                ConfigurationFile = Path.Combine(_rootStoragePath, "Config\\config.xml");
            }
            catch (Exception e)
            {
                _logger.Error($"Cannot initialize {nameof(ConfigurationLoader)} class", e);
            }
        }

        /// <summary>
        /// Get the correct RootStoragePath:
        ///   1) On an Azure web app, the environment setting or else a folder below the base directory of the current AppDomain.
        ///   2) Otherwise the registry value under HKLM\Software\AlviRel\dotNet Agent, the environment setting,
        ///      or the default folder below the common application data folder.
        /// If the configuration file found there is not valid, it is moved aside and the default
        /// configuration file is copied in its place when that one is valid.
        /// </summary>
        /// <returns></returns>
        private static string GetProperRootStoragePath()
        {
            try
            {
                //-- If AzureWebApp is configured use the provided path
                if (SystemInformation.IsAzureWebApp())
                    return GetEnvironmentRootStoragePath()
                           ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");

                var defaultRootStoragePath = GetDefaultRootStoragePath();
                var rootStoragePath = GetWindowsServiceRootStoragePath()
                                      ?? GetEnvironmentRootStoragePath()
                                      ?? defaultRootStoragePath;

                string configurationFile;
                if (TryGetValidConfigurationFile(rootStoragePath, out configurationFile))
                    return rootStoragePath;

                if (!MoveInvalidConfigurationFile(configurationFile))
                {
                    _logger.Warn("Cannot move the invalid configuration file {0} aside", configurationFile);
                    // A null root makes Path.Combine in the static constructor throw. That is
                    // logged there, and ConfigurationFile stays null.
                    return null;
                }

                string defaultConfigurationFile;
                // If the chosen root already is the default one, it just failed validation, so
                // copying from it is skipped.
                if (!string.Equals(rootStoragePath, defaultRootStoragePath)
                    && TryGetValidConfigurationFile(defaultRootStoragePath, out defaultConfigurationFile)
                    && CopyConfigurationFile(defaultConfigurationFile, configurationFile))
                    return rootStoragePath;

                // No valid default could be copied in. Removing the registry value lets the next
                // start fall back to the environment setting or the default folder. The invalid
                // file has already been moved aside.
                DeleteRootStoragePathFromRegistry();
                return rootStoragePath;
            }
            catch (NoneUserImpersonatingContextException noneUserImpersonatingEx ) {
                _logger.Error(noneUserImpersonatingEx.Message, noneUserImpersonatingEx.InnerException);
            }

          return null;
        }

        /// <summary>
        /// Get the RootStoragePath from the environment, if present and non-empty.
        /// </summary>
        private static string GetEnvironmentRootStoragePath()
        {
            const string variableName = "ALVIREL_ROOT_STORAGE_PATH";
            try
            {
                var result = Environment.GetEnvironmentVariable(variableName);
                if (IsNullOrEmpty(result))
                    return null;
                return result;
            }
            catch (Exception e)
            {
                // Wrapped so GetProperRootStoragePath handles every lookup failure in one catch.
                throw new NoneUserImpersonatingContextException(
                    Format("Error reading the environment variable {0} to get the RootStoragePath", variableName), e);
            }
        }

        /// <summary>
        /// Get the default RootStoragePath below the common application data folder.
        /// </summary>
        private static string GetDefaultRootStoragePath()
        {
            string commonApplicationData = null;
            string subFolder = null;
            try
            {
                commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                subFolder = @"AlviRel\DotNetAgent";
                return Path.Combine(commonApplicationData, subFolder);
            }
            catch (Exception e)
            {
                throw new NoneUserImpersonatingContextException(
                    Format("Error building the default RootStoragePath from '{0}' and '{1}'", commonApplicationData, subFolder), e);
            }
        }

        private static string GetWindowsServiceRootStoragePath()
        {
            try
            {
                Object result;

                using (var key = Registry.LocalMachine.OpenSubKey(SoftwareAlviRelDotnetAgent))
                {
                    // A missing key leaves result null. A missing value yields the empty default,
                    // which is mapped to null below.
                    result = key?.GetValue("RootStoragePath", String.Empty);
                }

                if ((string) result == String.Empty)
                    return null;
                return (string) result;
            }
            catch (Exception e)
            {
                throw new NoneUserImpersonatingContextException($@"Error getting the RootStoragePath configuration from Windows registry under HKLM\{SoftwareAlviRelDotnetAgent}", e);
            }
        }

        private static void SaveRootStoragePathToRegistry(string rootStoragePath)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(SoftwareAlviRelDotnetAgent, true))
            {
                key?.SetValue("RootStoragePath", rootStoragePath);
            }
        }

        private static void DeleteRootStoragePathFromRegistry()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(SoftwareAlviRelDotnetAgent, true))
            {
                key?.DeleteValue("RootStoragePath", false);
            }
        }

        /// <summary>
        /// Build the configuration file path for a RootStoragePath and check that it holds a valid configuration.
        /// </summary>
        private static bool TryGetValidConfigurationFile(string rootStoragePath, out string configurationFile)
        {
            if (IsNullOrEmpty(rootStoragePath))
            {
                configurationFile = null;
                return false;
            }

            configurationFile = Path.Combine(rootStoragePath, Path.Combine(ConfigurationDir, ConfigurationFileName));
            return IsValidConfigurationFile(configurationFile);
        }

        private static bool IsValidConfigurationFile(string configurationFile)
        {
            // A missing or zero-length file counts as invalid without parsing it.
            if (!File.Exists(configurationFile) || new FileInfo(configurationFile).Length == 0)
                return false;

            try
            {
                // Validity means the full load succeeds: schema validation, deserialization and
                // credential loading.
                LoadAgentConfigurationFile(configurationFile);
                _logger.Info("Configuration file {0} is valid", configurationFile);
                return true;
            }
            catch (Exception e)
            {
                _logger.Warn("Configuration file {0} is not valid: {1}", configurationFile, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Move an invalid configuration file to the next free backup file.
        /// </summary>
        private static bool MoveInvalidConfigurationFile(string configurationFile)
        {
            try
            {
                if (IsNullOrEmpty(configurationFile))
                    return false;

                // Nothing to preserve, so this counts as success and the default copy can proceed.
                if (!File.Exists(configurationFile))
                    return true;

                // Paths this long are not moved, and the caller then gives up on the root.
                if (configurationFile.Length >= 252)
                    return false;

                var backupFile = GetAvailableBackupFile(configurationFile, 10u);
                _logger.Info("Moving the invalid configuration file {0} to {1}", configurationFile, backupFile);
                File.Move(configurationFile, backupFile);
                return true;
            }
            catch (Exception e)
            {
                _logger.Warn("Error {0} moving the invalid configuration file {1}", e, configurationFile);
                return false;
            }
        }

        private static bool CopyConfigurationFile(string sourceFile, string targetFile)
        {
            try
            {
                // Copying a file onto itself is refused, so a source equal to the target reports
                // failure.
                if (Compare(sourceFile, targetFile, StringComparison.OrdinalIgnoreCase) == 0)
                    return false;

                if (!File.Exists(sourceFile))
                    return false;

                var targetDirectory = Path.GetDirectoryName(targetFile);
                if (IsNullOrEmpty(targetDirectory))
                    return false;

                if (!Directory.Exists(targetDirectory))
                    Directory.CreateDirectory(targetDirectory);

                _logger.Info("Copying the configuration file {0} to {1}", sourceFile, targetFile);
                // Overwrites any file left at the target.
                File.Copy(sourceFile, targetFile, true);
                return true;
            }
            catch (Exception e)
            {
                _logger.Warn("Error {0} copying the configuration file {1} to {2}", e.Message, sourceFile, targetFile);
                return false;
            }
        }

        /// <summary>
        /// Find the first unused backup file name; when all are used, the last one is deleted and reused.
        /// The following backup file is always deleted so the backups rotate.
        /// </summary>
        private static string GetAvailableBackupFile(string configurationFile, uint maxBackupFiles)
        {
            uint index = 0;
            string backupFile;
            try
            {
                // index is incremented before the limit check. With maxBackupFiles 10 this tests
                // .0 through .9 and stops after .9, leaving backupFile on the .9 name.
                while (true)
                {
                    backupFile = GetFileFromIndex(configurationFile, index++);
                    if (!File.Exists(backupFile))
                        return backupFile;

                    if (index >= maxBackupFiles)
                        break;
                }

                // Every slot is taken, so the last name tested is emptied so that File.Move can
                // use it.
                File.Delete(backupFile);
                return backupFile;
            }
            finally
            {
                // Runs on every exit, including a throw. It deletes the slot right after the one
                // just handed out, so the next search stops there and the backups rotate. Example:
                // if .0 to .2 exist, .3 is returned, index is 4 and .4 is deleted. If all ten
                // exist, .9 is reused, index is 10 and 10 % 10 deletes .0.
                var nextBackupFile = GetFileFromIndex(configurationFile, index % 10u);
                if (File.Exists(nextBackupFile))
                    File.Delete(nextBackupFile);
            }
        }

        public static string GetFileFromIndex(string configFile, uint index)
        {
            // Example: "C:\a\config.xml" with index 3 gives "C:\a\config.3.xml". A name without a
            // dot gives "name.3", because the extension is then empty.
            var baseName = configFile;
            var extensionIndex = configFile.LastIndexOf('.');
            if (extensionIndex >= 0)
                baseName = configFile.Substring(0, extensionIndex);

            var extension = Path.GetExtension(configFile);
            return Format("{0}.{1}{2}", baseName, index, extension);
        }

        /// <summary>
        /// Compute a checksum of the current configuration file, or null if it cannot be read.
        /// </summary>
        public static string GetAgentConfigurationChecksum(string rootStoragePath = null)
        {
            if (!IsNullOrEmpty(rootStoragePath)) RootStoragePath = rootStoragePath;

            try
            {
                using (var stream = File.OpenRead(ConfigurationFile))
                {
                    // Produces 64 lowercase hex characters, with the dashes of BitConverter
                    // removed.
                    var checksum = BitConverter.ToString(SHA256.Create().ComputeHash(stream))
                                               .Replace("-", String.Empty)
                                               .ToLowerInvariant();

                    if (_logger.IsTraceEnabled)
                        _logger.Trace("Checksum of {0} is {1}", ConfigurationFile, checksum);

                    _checksumErrorLogged = false;
                    return checksum;
                }
            }
            catch (Exception e)
            {
                // The first failure in a row is logged as a warning and repeats at trace level. A
                // successful checksum clears the flag.
                _logger.Log(_checksumErrorLogged ? LogLevel.Trace : LogLevel.Warn,
                    "Cannot compute the checksum of {0}: {1}", ConfigurationFile, e);
                _checksumErrorLogged = true;
                return null;
            }
        }

        /// <summary>
        /// Copy the current configuration file to a time stamped file in the backup folder.
        /// </summary>
        public static bool BackupCurrentConfiguration(string rootStoragePath = null)
        {
            try
            {
                _backupErrorLogged = false;
                if (!IsNullOrEmpty(rootStoragePath)) RootStoragePath = rootStoragePath;

                var backupFile = new FileInfo(Path.Combine(_rootStoragePath,
                    Path.Combine(ConfigurationBackupDir, Format("config_{0:yyyyMMdd_HHmmss}.xml", DateTime.Now))));

                if (!backupFile.Directory.Exists)
                    Directory.CreateDirectory(backupFile.DirectoryName);

                File.Copy(ConfigurationFile, backupFile.FullName, true);
                _backupErrorLogged = false;
                return true;
            }
            catch (Exception e)
            {
                _logger.Log(_backupErrorLogged ? LogLevel.Trace : LogLevel.Warn,
                    "Cannot back up the configuration file {0}: {1}", ConfigurationFile, e);
                _backupErrorLogged = true;
                return false;
            }
        }

        /// <summary>
        /// Load the configuration from a XML file. Throws if the file
        /// cannot be read or is not a valid configuration.
        /// </summary>
        /// <param name="configurationFile"></param>
        /// <returns></returns>
        public static AlviRelAgentType LoadAgentConfigurationFile(string configurationFile)
        {
            // DTDs are refused, so a DTD in the file fails the load.
            using (var reader = new XmlTextReader(configurationFile) { DtdProcessing = DtdProcessing.Prohibit })
            {
                return LoadAgentConfiguration(reader);
            }
        }

        /// <summary>
        /// Loads the agent configuration from the path stored in the ConfigurationFile variable
        /// and sets the RootStoragePath variable accordingly.
        /// </summary>
        /// <param name="rootStoragePath">The path in which the agent configuration file is stored.</param>
        public static AlviRelAgentType LoadAgentConfiguration(string rootStoragePath = null)
        {
            if (!IsNullOrEmpty(rootStoragePath)) RootStoragePath = rootStoragePath;
            return LoadAgentConfigurationFile(ConfigurationFile);
        }

        /// <summary>
        /// Validate and load the config based on a given XmlReader
        /// </summary>
        /// <param name="configFileReader"></param>
        /// <returns></returns>
        public static AlviRelAgentType LoadAgentConfiguration(XmlReader configFileReader)
        {
            object xmlSchemaObject = null;

            var settings = new XmlReaderSettings();
            settings.CheckCharacters = true;
            // Also honours schemaLocation hints inside the document, on top of the embedded
            // schema.
            settings.ValidationFlags = settings.ValidationFlags | XmlSchemaValidationFlags.ProcessSchemaLocation;
            settings.ValidationType = ValidationType.Schema;
            var myAssembly = Assembly.GetExecutingAssembly();

            //-- Load the resource, but protect it in a using 
            //-- clause to ensure it gets released and we don't leak a handler
            using (var strSchema = myAssembly.GetManifestResourceStream(ConfigurationFileSchema))
            {
                // Errors in the embedded schema itself are only logged by ValidateSchema. Without
                // a ValidationEventHandler on settings, errors in the document throw from
                // Deserialize.
                xmlSchemaObject = XmlSchema.Read(strSchema, ValidateSchema);
            }

            settings.Schemas.Add((XmlSchema) xmlSchemaObject);

            object configResult;
            using (var configDoc = XmlReader.Create(configFileReader, settings))
            {
                // Create an XmlSerializer for the Configuration type.
                var configSerializer = new XmlSerializer(typeof(AlviRelAgentType));
                configResult = (AlviRelAgentType) configSerializer.Deserialize(configDoc);
            }

            // Runs after deserialization, on the object that is returned.
            ManagedCredentialsCrypto.LoadSecuredCredentials((AlviRelAgentType) configResult);

            return (AlviRelAgentType) configResult;
        }

        /// <summary>
        /// Loads the contents of the root AlviRelAgent element in XmlNode format from a given RootStoragePath.
        /// </summary>
        /// <param name="rootStoragePath">The path in which the agent configuration file is stored.</param>
        public static XmlNode LoadAgentConfigurationAsXmlNode(string rootStoragePath = null)
        {
            if (!IsNullOrEmpty(rootStoragePath)) RootStoragePath = rootStoragePath;
            _logger.Trace($"{nameof(LoadAgentConfigurationAsXmlNode)} ConfigurationFile={ConfigurationFile}");

            XmlDocument xmlDoc = new XmlDocument();
            // No resolver, so external entities and DTDs referenced by the file are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(ConfigurationFile);
            return xmlDoc.DocumentElement;
        }

        private static void ValidateSchema(object sender, ValidationEventArgs args)
        {
            _logger.Error("Invalid configuration file\n" + args.Message);
        }

        /// <summary>
        /// Save the configuration to the configuration file
        /// </summary>
        /// <param name="config">The AlviRel agent configuration to save.</param>
        /// <param name="rootStoragePath">The path in which the agent configuration file is stored.</param>
        public static void SaveAgentConfiguration(AlviRelAgentType config, string rootStoragePath = null)
        {
            if (!IsNullOrEmpty(rootStoragePath)) RootStoragePath = rootStoragePath;
            _logger.Trace($"{nameof(SaveAgentConfiguration)} ConfigurationFile={ConfigurationFile}");
            // Creates Config\ below the root when it is missing, and does nothing when it exists.
            Directory.CreateDirectory(Path.Combine(RootStoragePath, ConfigurationDir));

            XmlSerializer serializer = new XmlSerializer(typeof(AlviRelAgentType));


            // Truncates and rewrites the file in place. A failure partway through can leave it
            // incomplete.
            using (var writer = new StreamWriter(ConfigurationFile))
            {
                serializer.Serialize(writer, config);
            }
        }

        /// <summary>
        /// Determine if an Agent Configuration exists without parsing 
        /// the configuration and determining if it is valid.
        /// </summary>
        /// <returns></returns>
        public static bool AgentConfigurationExists(string rootStoragePath = null)
        {
            if (!IsNullOrEmpty(rootStoragePath)) RootStoragePath = rootStoragePath;
            return File.Exists(ConfigurationFile);
        }

        public static bool IsAdmin()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
