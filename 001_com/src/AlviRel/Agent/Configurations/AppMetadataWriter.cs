/*
 * Writes a small JSON file with the application, tier, node name and node ID once two things are
 * known: a target filename and the completed configuration channel registration. The constructor
 * reads the filename and registrationComplete records the identity values. Both paths end in
 * PossiblyWriteMetadata, which queues a write on the thread pool only when both are present. The
 * queued work expands the filename template against custom properties and resolves relative paths
 * under the agent install directory. It then writes with retry and logs any failure as a warning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Grammar;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using Newtonsoft.Json;

namespace AlviRel.Agent.Configurations
{
    internal class AppMetadataWriter : IConfigChannelRegistrationCompleteListener
    {
        private static LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.AppMetadataWriter");

        /// <summary>
        /// The system property is a fallback, read only when the environment variable returns null.
        /// </summary>
        private const string APP_METADATA_FILENAME_PROPERTY = "alvirel.app.metadata.filename";
        private const string APP_METADATA_FILENAME_ENVVAR = "ALVIREL_APP_METADATA_FILENAME";

        private string _appMetadataFilename = null;
        private bool _registrationComplete = false;
        private string _appName;
        private string _tierName;
        private string _nodeName;
        private string _nodeId;

        /// <summary>
        /// These are the variables available to the filename template. Values may be null, for
        /// example the entry assembly entries when there is no entry assembly, or the identity
        /// entries before registration completes.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> GetCustomProperties()
        {
            var entryAssembly = Assembly.GetEntryAssembly();

            return new Dictionary<string, string>
            {
                { "ENTRY_ASSEMBLY_NAME", entryAssembly?.GetName().Name },
                { "ENTRY_ASSEMBLY_DIRECTORY", entryAssembly?.Location != null ? Path.GetDirectoryName(entryAssembly?.Location) : null },
                { "AGENT_ROOT_DIRECTORY", AgentProperties.getInstance().getAgentInstallDir() },
                { "APPLICATION_NAME", _appName },
                { "TIER_NAME", _tierName },
                { "NODE_NAME", _nodeName },
                { "NODE_ID", _nodeId }
            };
        }

        public AppMetadataWriter()
        {
            // Because ?? only falls back on null, an empty environment variable suppresses the
            // property lookup. It is then rejected by the whitespace check, so no filename is set.
            var appMetadataFilename = SystemUtils.getenv(APP_METADATA_FILENAME_ENVVAR) ?? SystemUtils.getProperty(APP_METADATA_FILENAME_PROPERTY, null);
            if (!StringOperations.isNullOrWhiteSpace(appMetadataFilename))
            {
                SetAppMetadataFilename(appMetadataFilename);
            }
        }

        /// <summary>
        /// All four identity fields are set before the flag and the write check, so a queued write
        /// sees complete values.
        /// </summary>
        public void registrationComplete(IConfigurationChannel configChannel)
        {
            _appName = configChannel.getApplicationName();
            _tierName = configChannel.getComponentName();
            _nodeName = configChannel.getComponentNodeName();
            _nodeId = configChannel.getNodeIDString();
            _registrationComplete = true;
            PossiblyWriteMetadata();
        }

        private void SetAppMetadataFilename(string appMetadataFilename)
        {
            // Setting the same filename again does nothing, so it causes no duplicate log line and
            // no second write.
            if (string.Equals(_appMetadataFilename, appMetadataFilename))
            {
                return;
            }

            _appMetadataFilename = appMetadataFilename;
            Log.Info($"App metadata filename set to {_appMetadataFilename}");

            // When called from the constructor, registration is not yet complete and this returns
            // without writing. The file is written later, from registrationComplete.
            PossiblyWriteMetadata();
        }

        private string ResolveAppMetadataFilename()
        {
            var grammar = new PowerShellGrammar(GetCustomProperties());
            var filename = grammar.Expand(_appMetadataFilename);
            Log.Trace($"Expanded filename = {filename}");

            // Rooted paths still pass through GetFullPath, which normalizes segments such as "..".
            if (Path.IsPathRooted(filename))
            {
                filename = Path.GetFullPath(filename);
                Log.Debug($"Resolved app metadata filename to {filename}");
                return filename;
            }
            else
            {
                // Relative names are placed under the agent install directory. For example,
                // "meta.json" with install directory C:\Agent resolves to C:\Agent\meta.json.
                filename = Path.GetFullPath(Path.Combine(AgentProperties.getInstance().getAgentInstallDir(), filename));
                Log.Debug($"Resolved relative app metadata filename to {filename}");
                return filename;
            }
        }

        private string GenerateJson()
        {
            // The anonymous object's property names become the JSON keys AppName, TierName,
            // NodeName and NodeId, written with indentation.
            var data = new
            {
                AppName = _appName,
                TierName = _tierName,
                NodeName = _nodeName,
                NodeId = _nodeId
            };

            return JsonConvert.SerializeObject(data, Formatting.Indented);
        }

        private void PossiblyWriteMetadata()
        {
            // Both a non-blank filename and completed registration are required. Whichever of the
            // two arrives last triggers the write.
            if (StringOperations.isNullOrWhiteSpace(_appMetadataFilename) || !_registrationComplete)
            {
                return;
            }

            Log.Trace("Scheduling metadata write to file.");
            // The write runs off the calling thread, and each qualifying call queues its own
            // separate write.
            ThreadPool.QueueUserWorkItem(state => MetadataWriteThread());
        }

        private void MetadataWriteThread()
        {
            try
            {
                string fileName = ResolveAppMetadataFilename();
                Log.Info($"Writing app metadata to {fileName}");
                FileUtils.WriteToFileWithRetry(fileName, GenerateJson());
            }
            catch (Exception e)
            {
                Log.Warn(e, $"Failed to write app metadata. {e.Message}");
            }
        }
    }
}
