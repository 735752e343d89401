/*
 * Keeps a two-level map from app name to tier name to XML configuration root, and leaves loading,
 * saving and rebuilding to subclasses. The constructor fills the map through Load and then calls
 * Rebuild. Update merges pushed documents into the map, then calls Persist and Rebuild. Each of
 * these sequences holds one private lock, and a failure is logged as a warning rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using com.alvirel.ee.transactiondefinition.config.xml;
using AlviRel.Log;

namespace AlviRel.Coordinator.InstrumentationConfiguration {
    public abstract class ATierBasedConfiguration : AppAgentConfigTagNames {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.ATierBasedConfiguration");
        protected InstrumentationConfiguration _root;

        private Dictionary<string, Dictionary<string, XmlNode>> _config;

        /// <summary>
        /// Returns a new empty map whenever _config is null, so iteration works even after a failed
        /// or empty Load. Writes made to that copy are not kept.
        /// </summary>
        protected Dictionary<string, Dictionary<string, XmlNode>> Config =>
            _config == null ? new Dictionary<string, Dictionary<string, XmlNode>>() : _config;

        public abstract Dictionary<string, Dictionary<string, XmlNode>> Load();
        public abstract void Persist();
        public abstract void Rebuild();

        public void Update(Dictionary<string, Dictionary<string, XmlDocument>> appToTierToConfig) {
            try {
                lock (_syncObject) {
                    // The first Update replaces whatever Load produced, so persisted apps and
                    // tiers that are not in the first push are dropped.
                    if (_firstTimeReceivingConfig) {
                        _config = new Dictionary<string, Dictionary<string, XmlNode>>();
                        _firstTimeReceivingConfig = false;
                    }

                    foreach (KeyValuePair<string, Dictionary<string, XmlDocument>> entry in appToTierToConfig) {
                        string appName = entry.Key;
                        Dictionary<string, XmlDocument> tierToConfig = entry.Value;
                        // The inner map is created only when it is missing, so tiers from separate
                        // pushes accumulate. For example, if push 1 sends app A with tiers T1 and
                        // T2, and push 2 sends A with only T1, then A keeps both tiers and only T1
                        // is overwritten.
                        if (!_config.ContainsKey(appName)) {
                            _config[appName] = new Dictionary<string, XmlNode>();
                        }

                        foreach (KeyValuePair<string, XmlDocument> innerEntry in tierToConfig) {
                            string tierName = innerEntry.Key;
                            XmlDocument xmlDocument = innerEntry.Value;
                            _config[appName][tierName] = xmlDocument.DocumentElement;
                        }
                    }

                    Persist();
                    Rebuild();
                }

            } catch (Exception e) {
                Log.Warn("Failed to update: " + e);
            }
        }

        /// <summary>
        /// Although this is declared below Update, field initializers run before the constructor
        /// body, so the lock object exists before the constructor locks on it.
        /// </summary>
        private object _syncObject = new object();
        private bool _firstTimeReceivingConfig = true;

        protected ATierBasedConfiguration(InstrumentationConfiguration root) {
            try {
                this._root = root;
                lock (_syncObject) {
                    this._config = Load();
                    Rebuild();
                }
            } catch (Exception e) {
                Log.Warn("An exception occured while initializing config: " + e);
            }
        }
    }
}
