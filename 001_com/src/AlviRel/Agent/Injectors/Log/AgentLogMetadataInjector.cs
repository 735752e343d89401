/*
 * Adds the application, tier and node identifiers as global metadata to each supported logging
 * library whose injector initializes, and removes them when enrichment is turned off. A system
 * property gives the starting enabled state, and a node property can change it later. When the
 * configuration channel finishes registering, the names are stored and injected if enabled. The
 * list of active injectors is built lazily, once, under a lock, and is shared by both the inject
 * and the remove paths.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using AlviRel.Log;

namespace AlviRel.Agent.Injectors.Log
{
    public class AgentLogMetadataInjector : IConfigChannelRegistrationCompleteListener
    {
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.loganalytics.AgentLogMetadataInjector");

        /// <summary>
        /// Starts from the system property and falls back to false when it is missing or cannot be
        /// parsed as a boolean.
        /// </summary>
        private bool _isEnabled;

        private readonly object _initializationLock = new object();
        /// <summary>
        /// Volatile so that the check outside the lock sees a flag set by another thread after the
        /// list has been published.
        /// </summary>
        private volatile bool _isInitialized;

        private string _appName;
        private string _tierName;
        private string _nodeId;
        
        /// <summary>
        /// These are factories rather than instances, so no library injector is built until
        /// initialization runs, and any whose Initialize returns false is dropped.
        /// </summary>
        private static readonly List<Func<ILogMetadataInjector>> _RegisteredInjectors = new List<Func<ILogMetadataInjector>>()
        {
            () => new NLogGlobalMetadataInjector(),
            () => new Log4NetGlobalMetadataInjector(),
            () => new SerilogGlobalMetadataInjector()
        };

        private List<ILogMetadataInjector> _activeInjectors = new List<ILogMetadataInjector>();

        public AgentLogMetadataInjector()
        {
            _isEnabled = StringOperations.safeParseBoolean(SystemUtils.getProperty("alvirel.enable.log.metadata.enrichment"), false);
        }

        public void registrationComplete(IConfigurationChannel configChannel)
        {
            // The names are stored even when disabled, so a later switch to enabled through the
            // node property injects these values.
            _appName = configChannel.getApplicationName();
            _tierName = configChannel.getComponentName();
            _nodeId = configChannel.getNodeIDString();

            if (_isEnabled)
            {
                Inject();
            }
        }

        private void Inject()
        {
            // Must be called after we've gotten config from the controller and _isEnabled has been set
            EnsureInitialized();

            Log.Debug("Injecting global app metadata");
            foreach (var injector in _activeInjectors)
            {
                InjectConfig(injector);
            }
        }

        private void Remove()
        {
            EnsureInitialized();
            
            Log.Debug("Removing global app metadata");
            foreach (var injector in _activeInjectors)
            {
                RemoveConfig(injector);
            }
        }
        
        private void EnsureInitialized()
        {
            if (_isInitialized) 
                return;

            lock (_initializationLock)
            {
                // Checked again inside the lock because another thread may have finished
                // initializing while this one was waiting.
                if (_isInitialized) 
                    return;
            
                Log.Info("Initializing global log injectors");
                // Filled in a local list and then swapped in whole, so code iterating
                // _activeInjectors never sees a half-built list.
                List<ILogMetadataInjector> activeInjectors = new List<ILogMetadataInjector>();
                foreach (var injectorFactory in _RegisteredInjectors)
                {
                    var injector = injectorFactory();
                    if (injector.Initialize())
                    {
                        activeInjectors.Add(injector);
                    }
                }
                Interlocked.Exchange(ref _activeInjectors, activeInjectors);
                _isInitialized = true;
            }
        }

        private void InjectConfig(ILogMetadataInjector configInjector)
        {
            if (configInjector != null)
            {
                configInjector.Inject(LogMetadataKey.torlelin_app_name, _appName);
                configInjector.Inject(LogMetadataKey.torlelin_tier_name, _tierName);
                configInjector.Inject(LogMetadataKey.torlelin_node_id, _nodeId);
            }
        }

        private void RemoveConfig(ILogMetadataInjector configInjector)
        {
            if (configInjector != null)
            {
                configInjector.Remove(LogMetadataKey.torlelin_app_name);
                configInjector.Remove(LogMetadataKey.torlelin_tier_name);
                configInjector.Remove(LogMetadataKey.torlelin_node_id);
            }
        }

        private void SetEnabled(bool newValue)
        {
            // Only a real change acts: true to false removes the keys, false to true injects them,
            // and the same value again only stores the flag. For example, if enabled and called
            // with false, Remove runs first and then the flag becomes false.
            if (_isEnabled && !newValue)
            {
                Remove();
            }
            else if (!_isEnabled && newValue)
            {
                Inject();
            }

            _isEnabled = newValue;
        }
        
        [NodeProperty(key = "enable-log-metadata-enrichment",
            description = "Node Property for enabling/disabling enriched log metadata",
            defaultValue = false)]
        public void EnableLogMetadataEnrichment(bool enableLogMetadataEnrichment)
        {
            Log.Info($"{"enable-log-metadata-enrichment"} set to {enableLogMetadataEnrichment}");
            SetEnabled(enableLogMetadataEnrichment);
        }
    }
}
