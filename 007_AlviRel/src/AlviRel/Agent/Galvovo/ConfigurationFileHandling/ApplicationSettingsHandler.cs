/*
 * Reads the controller connection settings through the generated Properties.Settings class and
 * writes them back as XML into the running program's .config file. LoadAgentConfiguration copies
 * the current setting values into a new AgentConfiguration. SaveAgentConfiguration passes each
 * field to SaveAppSetting, which loads the config document, updates the matching setting element
 * or appends a new one under the settings-class section, and saves the whole file. One save call
 * therefore rewrites the file once per key. Editing failures become failed results gathered in an
 * ExtendedOperationResult, but a missing config file is thrown as an exception.
 */
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Properties;
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace AlviRel.Agent.Galvovo.ConfigurationFileHandling
{
    public static class ApplicationSettingsHandler
    {
        /// <summary>
        /// Created on first access through the Logger property below.
        /// </summary>
        private static Logger _logger;

        // NOTE: The strings here must conform to the corresponding setting names as specified in
        // galvovoServiceSettings.Settings.cs and galvovoSettings.Settings.cs.
        private const string ControllerAddress = "ControllerAddress";
        private const string ControllerPortNumber = "ControllerPort";
        private const string ControllerAccountName = "ControllerAccountName";
        private const string ControllerAccessKey = "ControllerAccessKey";
        private const string ControllerSsslIsEnabled = "ControllerSslEnabled";
        private const string ControllerUseProxy = "ControllerUseProxy";
        private const string ControllerProxyAddress = "ControllerProxyAddress";
        private const string ControllerProxyPortNumber = "ControllerProxyPort";

        private static Logger Logger => _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "AppConfigurationManager"));

        public static AgentConfiguration LoadAgentConfiguration()
        {
            // The object initializer runs after the constructor, so every property listed here
            // replaces the constructor's value; the constructor arguments only matter for
            // properties not assigned below.
            return new AgentConfiguration(string.Empty, "8090", string.Empty, string.Empty, false, string.Empty, string.Empty, false, false, false)
            {
                Address = Properties.Settings.Default.ControllerAddress,
                PortNumber = Properties.Settings.Default.ControllerPort,
                SslIsEnabled = Properties.Settings.Default.ControllerSslEnabled,
                Tls12IsEnabled = Properties.Settings.Default.ControllerTls12Enabled,
                AccountName = Properties.Settings.Default.ControllerAccountName,
                AccessKey = Properties.Settings.Default.ControllerAccessKey,
                UseProxy = Properties.Settings.Default.ControllerUseProxy,
                ProxyAddress = Properties.Settings.Default.ControllerProxyAddress,
                ProxyPortNumber = Properties.Settings.Default.ControllerProxyPort
            };
        }

        /// <summary>
        /// Keys are written one at a time in this order; a failed key does not stop the later ones,
        /// and each key's outcome is added to the combined result.
        /// </summary>
        public static ExtendedOperationResult SaveAgentConfiguration(AgentConfiguration agentConfiguration)
        {
            var result = new ExtendedOperationResult();

            result.AddResult(SaveAppSetting(ControllerAddress, agentConfiguration.Address));
            result.AddResult(SaveAppSetting(ControllerPortNumber, agentConfiguration.PortNumber));
            result.AddResult(SaveAppSetting(ControllerSsslIsEnabled, agentConfiguration.SslIsEnabled));
            result.AddResult(SaveAppSetting(ControllerAccountName, agentConfiguration.AccountName));
            result.AddResult(SaveAppSetting(ControllerAccessKey, agentConfiguration.AccessKey));
            result.AddResult(SaveAppSetting(ControllerUseProxy, agentConfiguration.UseProxy));
            result.AddResult(SaveAppSetting(ControllerProxyAddress, agentConfiguration.ProxyAddress));
            result.AddResult(SaveAppSetting(ControllerProxyPortNumber, agentConfiguration.ProxyPortNumber));

            return result;
        }

        private static OperationResult SaveAppSetting(string key, bool value)
        {
            // Convert.ToString on a bool yields "True" or "False", which is the text stored in the
            // value element.
            return SaveAppSetting(key, Convert.ToString(value));
        }

        /// <summary>
        /// Updates the value of an existing setting element or appends a new setting to the
        /// settings-class section within applicationSettings, then saves the whole file. A missing
        /// section is reported as a failed result rather than thrown.
        /// </summary>
        private static OperationResult SaveAppSetting(string key, string value)
        {
            OperationResult result;

            // Loading sits outside the try block, so the exception LoadConfigDocument throws for a
            // missing file leaves this method, and SaveAgentConfiguration, instead of becoming a
            // failed result.
            var doc = LoadConfigDocument();

            var nodes = doc.SelectSingleNode("//applicationSettings");

            if (nodes == null)
            {
                return new SimpleOperationResult(Resources.ApplicationSettingsHandler_SaveAppSetting_AppSettingsSectionNotFound);
            }
            else
            {
                try
                {
                    // The leading // makes the search span the whole document rather than only the
                    // node found above, so the first setting with this name in any section is
                    // updated.
                    var node = nodes.SelectSingleNode(string.Format("//setting[@name='{0}']//value", key)) as XmlElement;

                    if (node != null)
                    {
                        node.InnerText = value;
                    }
                    else
                    {
                        // For a new key, the parent is the child element of applicationSettings
                        // whose name is the settings class's full type name, the section that
                        // settings class reads from.
                        var section = nodes.SelectSingleNode(typeof(Properties.Settings).FullName);
                        if (section == null)
                        {
                            return new SimpleOperationResult(Resources.ApplicationSettingsHandler_SaveAppSetting_AppSettingsSectionNotFound);
                        }

                        var valueElement = doc.CreateElement("value");
                        valueElement.InnerText = value;

                        node = doc.CreateElement("setting");
                        node.SetAttribute("name", key);
                        // serializeAs="String" stores the value as plain text, matching the string
                        // form written above.
                        node.SetAttribute("serializeAs", "String");
                        node.AppendChild(valueElement);

                        section.AppendChild(node);
                    }

                    // Each call reloads and resaves the file, so keys saved earlier in the same
                    // SaveAgentConfiguration call are already on disk when a later key fails.
                    doc.Save(GetConfigFilePath());

                    result = new SimpleOperationResult();
                }
                catch (Exception ex)
                {
                    // Errors from selection, editing or saving are logged and returned with their
                    // message as a failed result.
                    Logger.LogException(ex);
                    result = new SimpleOperationResult(ex.Message);
                }
            }

            return result;
        }

        private static XmlDocument LoadConfigDocument()
        {
            try
            {
                // XmlResolver = null stops the document from resolving external resources such as
                // DTDs while loading.
                var doc = new XmlDocument { XmlResolver = null };
                // ReSharper disable once AssignNullToNotNullAttribute
                doc.Load(GetConfigFilePath());
                return doc;
            }
            catch (FileNotFoundException ex)
            {
                Logger.LogException(ex);
                // Only a missing file is wrapped with a resource message; other load errors, such
                // as malformed XML, leave this method unchanged.
                throw new Exception(Resources.ApplicationSettingsHandler_LoadConfigDocumentConfigurationFileNotFound, ex);
            }
        }

        /// <summary>
        /// Appends .config to the entry assembly's full path, so for Agent.exe the file read and
        /// written is Agent.exe.config beside it.
        /// </summary>
        private static string GetConfigFilePath()
        {
            // ReSharper disable once PossibleNullReferenceException
            return Assembly.GetEntryAssembly().Location + ".config";
        }
    }
}
