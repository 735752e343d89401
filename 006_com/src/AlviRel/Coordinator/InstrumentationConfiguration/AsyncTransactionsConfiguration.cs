/*
 * Turns each app's XML configuration into async transaction definitions and pushes the resulting
 * map to the instrumentation manager. The base class calls Rebuild after loading from persistence
 * and again after each pushed update. Rebuild parses every app's "async-transaction-config"
 * elements, replaces that app's entry, and drops apps that are no longer in Config. It then hands
 * over the whole map. A parse error anywhere stops the rebuild and is logged, and in that case
 * entries already replaced in this pass stay replaced.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using com.alvirel.ee.controller.api.dto;
using AlviRel.Coordinator.MachineAgent;
using com.alvirel.ee.rest.controller.request;
using AlviRel.Log;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
    public class AsyncTransactionsConfiguration : AAppBasedConfiguration
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.AsyncTransactionsConfiguration");
        public static readonly string ASYNC_TRANSACTION_CONFIG = "async-transaction-config";

        /// <summary>
        /// Resolved through the machine agent manager on every access rather than cached here.
        /// </summary>
        public static AsyncTransactionsConfiguration Instance => MachineAgentManager.Instance.InstrumentationConfig.AsyncTransactionConfig;

        /// <summary>
        /// Entries are replaced per app, and apps gone from Config are removed on each successful
        /// rebuild.
        /// </summary>
        private readonly Dictionary<string, AsyncTransactionConfigs> _appToAsyncTransactionConfigs = new Dictionary<string, AsyncTransactionConfigs>();

        public AsyncTransactionsConfiguration(InstrumentationConfiguration config) : base(config)
        {
        }

        public override void Rebuild()
        {
            try
            {
                foreach (KeyValuePair<string, XmlNode> pair in Config)
                {
                    string appName = pair.Key;
                    XmlNodeList xmlNodeList = pair.Value.SelectNodes(ASYNC_TRANSACTION_CONFIG);
                    // A null list returns from the whole method, which skips the remaining apps,
                    // the stale-app cleanup and the instrumentation update.
                    if (xmlNodeList == null)
                    {
                        return;
                    }

                    AsyncTransactionConfigs asyncTransactionConfigs = new AsyncTransactionConfigs();
                    List<AsyncTransactionConfig> asyncTransactionConfigList = new List<AsyncTransactionConfig>();
                    foreach (XmlNode node in xmlNodeList)
                    {
                        AsyncTransactionConfig asyncTransactionConfig = new AsyncTransactionConfig();
                        // Convert.ToInt32(null) yields 0, so a missing id attribute becomes id 0.
                        // A non-numeric id throws FormatException, which is caught by the outer
                        // handler.
                        asyncTransactionConfig.setId(Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(node, "id")));
                        // The indexer returns the first child element with this name, or null when
                        // there is none.
                        asyncTransactionConfig.setMethodDefinition(DtoXmlDeserializer.deserializePojoMethodDefinition(node[POJO_METHOD_DEFINITION]));
                        asyncTransactionConfigList.Add(asyncTransactionConfig);
                    }

                    asyncTransactionConfigs.setAsyncTransactionConfigs(asyncTransactionConfigList);

                    _appToAsyncTransactionConfigs[appName] = asyncTransactionConfigs;
                }

                // The keys are copied into a list first, because removing entries from a
                // dictionary while enumerating its Keys would throw.
                foreach (string staleApp in new List<string>(_appToAsyncTransactionConfigs.Keys))
                {
                    if (!Config.ContainsKey(staleApp))
                    {
                        _appToAsyncTransactionConfigs.Remove(staleApp);
                    }
                }

                // Passes the live dictionary rather than a copy.
                CoordinatorService.Instance.ConfManager.InstrumentationManager.UpdateEteLatencyDemarcatorInstrumentation(_appToAsyncTransactionConfigs);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to load info point configuration from file: " + e);
            }
        }

        public override Dictionary<string, XmlNode> Load()
        {
            return Persistence.LoadAsyncTransactionConfigs();
        }

        public override void Persist()
        {
            // Saves whatever Config returns, which is an empty map when nothing has been loaded.
            Persistence.SaveAsyncTransactionConfigs(Config);
        }
    }
}
