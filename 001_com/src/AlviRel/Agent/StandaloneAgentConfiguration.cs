namespace AlviRel.Agent
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using Conf;
    using Conf.Types;
    using InstrumentationConfiguration;
    using Log;

    /// <summary>
    /// Configuration for the agent's standalone support.
    /// </summary>
    public class StandaloneAgentConfiguration
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.StandaloneAgentConfiguration");

        public bool IsStandalone;

        public CustomActivityConfiguration CustomActivities { get; set; } = new CustomActivityConfiguration();
        
        public DisabledFeaturesType DisabledFeatures { get; set; } = new DisabledFeaturesType();
        
        /// <summary>
        /// Experimental instrumentors will be called if their name is added to this list. 
        /// </summary>
        public Dictionary<string, bool> InstrumentorStatus { get; set; } = new Dictionary<string, bool>();

        /// <summary>
        /// The directory where the application is installed (Normally the directory where the exe is placed)
        /// This is required to locate the libalvirel_native.so file which gets loaded at runtime.
        /// </summary>
        public string AgentDirectory;

        /// <summary>
        /// The path to the configuration that is passed in from the service.config,
        /// even though we don't read the service.config, it is passed in.
        /// The agent config can then be derived from this path.
        ///
        /// Can be a relative path too
        ///
        /// </summary>
        public string ConfigPath;

        /// <summary>
        /// The name of the application, to be placed in the agent.config file under the app-agent-config.application-name field
        /// </summary>
        public string AppName;


        /// <summary>
        /// Reads the custom activity configuration at the provided path.
        /// </summary>
        /// <param name="filePath">The path to the configuration file. Can be relative</param>
        /// <returns>An XML document containing the parsed configuration.</returns>
        internal XmlDocument LoadCustomActivityConfiguration(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            filePath = ResolveRelativePath(filePath);

            // A missing file only logs a warning and yields null; it does not throw.
            if (!System.IO.File.Exists(filePath))
            {
                Log.Warn($"Could not find custom correlation configuration file {filePath}.");
                return null;
            }

            using (var stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                try
                {
                    // A null XmlResolver stops the parser from fetching external entities or DTDs
                    // while loading.
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(stream);

                    // Replaced before Build, so a failed parse leaves a fresh empty configuration
                    // instead of the previous one.
                    CustomActivities = new CustomActivityConfiguration();
                    
                    var result = CustomActivities.Build(doc);
                    
                    Log.Info($"Loaded custom correlation configuration from {filePath}");

                    return result;
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Could not load custom correlation configuration file {filePath}");
                }
            }

            return null;
        }

        /// <summary>
        /// Relative paths are resolved against the directory of ConfigPath, not the working
        /// directory, so ConfigPath must be set first. For example, ConfigPath "conf/agent.config"
        /// with "custom.xml" gives the full path of "conf/custom.xml".
        /// </summary>
        private string ResolveRelativePath(string path)
        {
            // Rooted paths are only normalised, so ConfigPath is not needed for them.
            if (System.IO.Path.IsPathRooted(path))
            {
                return System.IO.Path.GetFullPath(path);
            }

            return System.IO.Path.GetFullPath(
                System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ConfigPath), path)
            );
        }
    }
}
