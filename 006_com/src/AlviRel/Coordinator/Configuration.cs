/*
 * Holds the coordinator's settings, loaded once from a ConfigurationManager when the object is
 * built, and reached through CoordinatorService via Instance. With a valid configuration it keeps
 * the full coordinator configuration, the controller section, and two sets of application names;
 * otherwise only Controller is set. Every property except Controller reads _config, so those
 * properties need the valid-configuration path to have run.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.Conf;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi.exception;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Coordinator
{
    class Configuration
    {
        private MachineAgentConfiguration _config;
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.Configuration");


        public static Configuration Instance
        {
            get { return CoordinatorService.Instance.Configuration; }
        }
        public ControllerConfiguration Controller { get; private set; }
        /// <summary>
        /// Keys are the lower-cased application names and the values are always null, so this works
        /// as a case-insensitive lookup set. Add throws ArgumentException when two configured names
        /// differ only in case, for example "Shop" and "shop".
        /// </summary>
        public Dictionary<string, object> ApplicationNames { get; private set; }

        /// <summary>
        /// The same names in their configured spelling.
        /// </summary>
        public ADHashSet<string> ApplicationNamesPreservedCase { get; private set; }

        public Configuration(ConfigurationManager configurationManager)
        {
            Log.Info("creating new coordinator configuration instance");
            if (configurationManager.ValidConfiguration)
            {
                _config = configurationManager.GetCoordinatorConfiguration();
                if (_config == null)
                    throw new ConfigException("Problem loading the configuration");
                Controller = _config.ControllerConfiguration;
                ApplicationNamesPreservedCase = new ADHashSet<string>();
                ApplicationNames = new Dictionary<string, object>();

                foreach (var applicationName in Controller.ApplicationNames)
                {
                    ApplicationNamesPreservedCase.add(applicationName);
                    ApplicationNames.Add(applicationName.ToLower(), null);
                }
            }
            else
            {
                // Here _config and both name sets stay null, and only the controller settings are
                // available.
                Controller = configurationManager.GetControllerConfiguration();
            }
        }

        public string Tier
        {
            get { return _config.TierName; }
        }

        public string NodeName
        {
            get { return _config.NodeName; }
        }


        public Dictionary<string, bool> InstrumentorStatus
        {
            get { return _config.InstrumentorStatusDictionary; }
        }


        public Dictionary<string, string> InstrumentorArgs
        {
            get { return _config.InstrumentorArgs; }
        }


        public int PerfCountersCacheTimeout
        {
            get { return _config.PerfCountersCacheTimeout; }
        }

        public int PerfCountersUpdateInterval
        {
            get { return _config.PerfCountersUpdateInterval; }
        }

        public bool PerfCountersEnabled
        {
            get { return _config.PerfCountersEnabled; }
        }

        public List<PerfCounterConfiguration> PerfCounters
        {
            get
            {
                // A new list, so callers can add or remove items without changing the
                // configuration; the items themselves are shared.
                return new List<PerfCounterConfiguration>(_config.PerfCounters);
            }
        }

        public int BlacklistAfterLoads
        {
            get { return _config.BlacklistAfterLoads; }
        }

        public int HistoricalNodeUpdaterInterval
        {
            get { return _config.HistoricalNodeUpdaterInterval; }
        }

        public MachineSnapshotConfiguration SnapshotConfiguration
        {
            get { return _config.SnapshotConfiguration; }
        }

        public ClrCrashReportingConfiguration ClrCrashReportingConf
        {
            get { return _config.ClrcrashReportingConfiguration; }
        }

        public ProcessMonitorConfiguration ProcessMonitorConfiguration
        {
            get { return _config.ProcessMonitorConfiguration; }
        }

        public PerfMetricsConfiguration PerfMetricsConfiguration
        {
            get { return _config.PerfMetricsConfig; }
        }

        public int MaxMachineAgentMetrics
        {
            get { return _config.MaxMetrics; }
        }
    }
}
