/*
 * Keeps a per-app map of XML configuration roots and lets subclasses define how that map is
 * loaded, saved and turned into working settings. The constructor fills the map through Load and
 * then calls Rebuild. Update later merges pushed documents into the map, then calls Persist and
 * Rebuild. Each sequence runs under one lock, and any exception is logged as a warning rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using com.alvirel.ee.transactiondefinition.config.xml;

using AlviRel.Log;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
    public abstract class  AAppBasedConfiguration : AppAgentConfigTagNames
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.AppBasedConfiguration");

        protected InstrumentationConfiguration _root;

        private Dictionary<string, XmlNode> _config;

        /// <summary>
        /// When _config is null, for example because Load returned null or threw, this returns a
        /// new empty dictionary on every access, so callers can iterate without null checks.
        /// Anything added to that copy is lost.
        /// </summary>
        protected Dictionary<string, XmlNode> Config => _config ?? new Dictionary<string, XmlNode>();

        protected AAppBasedConfiguration(InstrumentationConfiguration root)
        {
            try
            {
                _root = root;
                // Load and Rebuild run from the base constructor, before any derived constructor
                // body. Derived fields set by field initializers are already assigned at this
                // point, but fields assigned in a derived constructor body are not.
                lock (_syncObject)
                {
                    _config = Load();
                    Rebuild();
                }
            }
            catch (Exception e)
            {
                Log.Warn("An exception occured while initializing config: " + e);
            }
        }

        public abstract Dictionary<string, XmlNode> Load();
        public abstract void Persist();
        public abstract void Rebuild();

        protected readonly object _syncObject = new object();
        private bool _firstTimeReceivingConfig = true;
        public void Update(Dictionary<string, XmlDocument> appConfig)
        {
            try
            {
                lock (_syncObject)
                {
                    // The first Update throws away the map loaded from persistence. Apps missing
                    // from that first push disappear, while later pushes only add or overwrite
                    // keys and never remove them.
                    if (_firstTimeReceivingConfig)
                    {
                        _config = new Dictionary<string, XmlNode>();
                        _firstTimeReceivingConfig = false;
                    }

                    foreach (KeyValuePair<string, XmlDocument> entry in appConfig)
                    {
                        // Only the root element is kept, so an incoming document with no root
                        // stores null for that app.
                        _config[entry.Key] = entry.Value.DocumentElement;
                    }

                    Persist();
                    Rebuild();
                }
            }
            catch (Exception e)
            {
                Log.Warn("Failed to update: " + e);
            }
        }
    }
}
