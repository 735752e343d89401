/*
 * Reads Windows performance counter values for given process ids. It maps each pid to the perfmon
 * instance name the counter needs, and caches both the counter objects and recent values.
 * GetPerformanceCounterOfProcessInstance takes CachesLock, serves cached values, and resolves
 * instance names through pid-to-instance maps that are rebuilt on a miss. It then either reads a
 * counter at once or primes it and reads it again after a one-second pause; counters that throw
 * are dropped and put in a disabled set. Two scheduled tasks share this state: one rebuilds the
 * maps and drops counters whose instance name no longer matches, the other clears the disabled set
 * and the map-load failure flags so failed work is retried. PerformanceCounterWrapper sends every
 * counter call through one static reader-writer lock so a shared-resource reset can run on its
 * own.
 */
namespace AlviRel.Coordinator.CLRPerfCounters
{
    using AlviRel.Coordinator.Cache;
    using com.alvirel.ee.agent.configuration.impl;
    using com.alvirel.ee.util.csspecific.threads;
    using com.alvirel.ee.util.spi;
    using Log = AlviRel.Log.LazyLogger;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using static AlviRel.Coordinator.CoordinatorService;

    /// <summary>
    /// Reached through Instance on the coordinator service; the constructor starts the two
    /// background tasks, so each construction adds another pair of schedules.
    /// </summary>
    internal class CLRPerfCountersManager
    {
        private static readonly Log Log = new Log("AlviRel.Agent.CLRPerfCounters.AgentCoordinator");

        /// <summary>
        /// Hours between passes of the removal task and of the re-enable task; the constructor
        /// converts them to seconds for the scheduler, so 1 hour gives 3600.
        /// </summary>
        private const int ObsoletePcsInHours = 1;
        private const int RetryPcsInHours = 1;
        /// <summary>
        /// How long each locked phase of the read path waits for CachesLock before giving up and
        /// leaving its slots null.
        /// </summary>
        private static readonly TimeSpan PerfCounterLockWaitTime = new TimeSpan(0, 0, 1, 0); // One minute
        public static CLRPerfCountersManager Instance => CoordinatorService.Instance.ClrPerfCountersManager;
        /// <summary>
        /// Last value read for each definition, kept for the configured timeout (the configuration
        /// value fills the seconds field of the TimeSpan). It has no lock of its own and is only
        /// touched while CachesLock is held.
        /// </summary>
        private readonly PassiveTimeoutCleanCache<AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition, float> ValueCache =
            new PassiveTimeoutCleanCache<AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition, float>(new TimeSpan(0, 0, Configuration.Instance.PerfCountersCacheTimeout));
        /// <summary>
        /// Counter objects kept between calls, so a counter created on an earlier call already has
        /// a previous sample and can be read just once.
        /// </summary>
        private readonly IDictionary<AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition, PerformanceCounterWrapper> PerfCounterCache =
            new Dictionary<AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition, PerformanceCounterWrapper>();
        /// <summary>
        /// Used as a set, with every value null: definitions listed here are skipped until
        /// EnableDisabledPerfCountersTask clears it.
        /// </summary>
        private readonly IDictionary<AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition, object> DisabledPerfCounters =
            new Dictionary<AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition, object>();
        /// <summary>
        /// Pid to perfmon instance name for definitions outside the Process category, filled from
        /// ProcessInfoPerformanceCategory; reloads hold this map's SyncRoot.
        /// </summary>
        private readonly IDictionary<int, string> MapPid2Instance = new Dictionary<int, string>();
        /// <summary>
        /// The same mapping for Process-category definitions, always built from Process / ID
        /// Process.
        /// </summary>
        private readonly IDictionary<int, string> MapPid2InstanceForProcessCategory = new Dictionary<int, string>();
        /// <summary>
        /// Guards ValueCache, PerfCounterCache and DisabledPerfCounters; the read path takes it
        /// with a one-minute timeout, the scheduled tasks take it with lock and wait as long as
        /// needed.
        /// </summary>
        private readonly object CachesLock = new object();
        /// <summary>
        /// Makes only the first lock timeout log at Info, later ones at Trace; this private field
        /// is only ever set to true.
        /// </summary>
        private bool _updateLockProblemLogged;
        /// <summary>
        /// Last definition whose counter was read, named in the lock-timeout message to show which
        /// read may still be holding the lock.
        /// </summary>
        private AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition _currentlyReadingPc = null;

        public CLRPerfCountersManager()
        {
            IAgentRunnable removeObsoleteProgramCountersTask = new RemoveObsoleteProgramCountersTask(this);
            // First removal pass after 3600 s, then 3600 s after each pass ends.
            AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(removeObsoleteProgramCountersTask, ObsoletePcsInHours * 60 * 60, ObsoletePcsInHours * 60 * 60, AgentTimeUnit.SECONDS);

            IAgentRunnable enableDisabledPerfCountersTask = new EnableDisabledPerfCountersTask(this);
            // Re-enabling starts five minutes after the first removal pass, 3600 + 300 = 3900 s,
            // and then repeats every RetryPcsInHours hours.
            AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(enableDisabledPerfCountersTask, (ObsoletePcsInHours * 60 * 60) + 5 * 60, RetryPcsInHours * 60 * 60, AgentTimeUnit.SECONDS);

            // Read once; a later registry change only takes effect for a new manager.
            IsProcessNameFormatEnabled = IsProcessNameFormatEnabledInRegistry();

            int clrVersionMajor = AlviRel.Agent.Conf.SystemInformation.ClrVersionMajor;
            // Runtimes below 3.5 (for example 2.0 or 3.0) map pids through the Process category's
            // ID Process counter; 3.5 and later use the Process ID counter of .NET CLR Memory.
            if (clrVersionMajor < 3 || (clrVersionMajor == 3 && AlviRel.Agent.Conf.SystemInformation.ClrVersionMinor < 5))
            {
                ProcessInfoPerformanceCategory = "Process";
                ProcessInfoPerformanceCounter = "ID Process";
            }
            else
            {
                ProcessInfoPerformanceCategory = ".NET CLR Memory";
                ProcessInfoPerformanceCounter = "Process ID";
            }

            // Process-category definitions use Process / ID Process whatever the runtime version.
            ProcessInfoPerformanceCategoryForProcessCategory = "Process";
            ProcessInfoPerformanceCounterForProcessCategory = "ID Process";
        }
        /// <summary>
        /// True only when the registry value converts to 2. A missing value falls back to the
        /// default 1, a missing key gives null, which converts to 0, and any exception is logged
        /// and treated as false.
        /// </summary>
        private static bool IsProcessNameFormatEnabledInRegistry()
        {
            try
            {
                var hasNetRuntimeFeatureProcessNameFormat = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\PerfProc\Performance", "ProcessNameFormat", 1);

                return Convert.ToInt32(hasNetRuntimeFeatureProcessNameFormat) == 2;
            }
            catch (Exception e)
            {
                Log.Warn(e, @"Failed to evaluate ProcessNameFormat property from the Registry key [HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\PerfProc\Performance], value [ProcessNameFormat]. Considering the property is not set.");
            }
            return false;
        }

        private void LogErrorObtainingPerfCounterLock()
        {
            // Logs when Info is enabled and nothing has been logged yet, or whenever Trace is
            // enabled, since && binds before ||; the first message goes to Info and later ones to
            // Trace.
            if (Log.IsInfoEnabled && !_updateLockProblemLogged ||
                Log.IsTraceEnabled)
            {
                var suffix = _currentlyReadingPc != null ?
                    $"  Last read counter: Category: {_currentlyReadingPc.Category}, Name: {_currentlyReadingPc.Name}, Procid: {_currentlyReadingPc.Pid}" :
                    "  No counter was read";
                var message = "Could not obtain performance counter lock." + suffix;
                if (!_updateLockProblemLogged)
                {
                    Log.Info(message);
                }
                else
                {
                    Log.Trace(message);
                }
                _updateLockProblemLogged = true;
            }
        }

        /// <summary>
        /// Returns one slot per definition, in input order. A slot stays null when its definition
        /// is disabled, its instance is not found, its counter throws, or a lock wait times out.
        /// Any non-empty call takes at least one second because of the pause between the two
        /// phases, even when every value comes from the cache.
        /// </summary>
        public float?[] GetPerformanceCounterOfProcessInstance(List<AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition> metricDefinitions)
        {
            // Null or empty input returns an empty array without taking the lock or sleeping.
            if (metricDefinitions == null || metricDefinitions.Count == 0)
            {
                return new float?[0];
            }
            var returnValues = new float?[metricDefinitions.Count];
            // Counters primed in phase one that need a second sample after the pause; null where
            // the value is already known or unavailable.
            var waitingValues = new PerformanceCounterWrapper[metricDefinitions.Count];

            // Phase one. If the lock is not obtained within a minute nothing is read and every
            // slot stays null, but the pause below still happens.
            if (Monitor.TryEnter(CachesLock, PerfCounterLockWaitTime))
            {
                try
                {
                    for (int i = 0; i < metricDefinitions.Count; i++)
                    {
                        var metricDefinition = metricDefinitions[i];
                        if (!DisabledPerfCounters.ContainsKey(metricDefinition))
                        {
                            // A value younger than the cache timeout is returned without touching
                            // the counter.
                            if (ValueCache.TryGet(metricDefinition, out float value))
                            {
                                returnValues[i] = value;
                            }
                            else
                            {
                                string instance;

                                // With ProcessNameFormat on, Process instances are named with the
                                // process name, an underscore and the pid, so pid 4321 of a
                                // process named app gives app_4321 with no map lookup;
                                // GetProcessById throws if the process has exited, which skips the
                                // slot.
                                if (IsProcessNameFormatEnabled && metricDefinition.IsProcessCategory())
                                {
                                    try
                                    {
                                        instance = $"{Process.GetProcessById(metricDefinition.Pid).ProcessName}_{metricDefinition.Pid}";
                                    }
                                    catch (Exception)
                                    {
                                        Log.Trace($"Process {metricDefinition.Pid} died before performance counters were collected. This is usually caused by the process crashing at startup");
                                        continue;
                                    }
                                }
                                else if (!GetInstance(metricDefinition,
                                                      out instance))
                                {
                                    // This slot stays null; the rest of the list is still read.
                                    continue;
                                    // Instance not found - may not exist yet (e.g. the .NET process hasn't started yet)
                                }


                                // GetInstance can return true with a null instance when the pid is
                                // absent even after a reload, so this check is what skips those
                                // definitions.
                                if (string.IsNullOrEmpty(instance))
                                {
                                    Log.Trace($"Cannot get perfmon instance name for process id: {metricDefinition.Pid}");
                                    continue; // Due to lock
                                }


                                try
                                {
                                    // SingleRead on the definition asks for one immediate read; an
                                    // already cached counter also gets one, because its earlier
                                    // read supplies the previous sample.
                                    bool singleRead = metricDefinition.SingleRead;
                                    PerformanceCounterWrapper performanceCounterWrapper;
                                    if (PerfCounterCache.TryGetValue(metricDefinition, out performanceCounterWrapper))
                                    {
                                        singleRead = true;
                                    }
                                    else
                                    {
                                        // The new counter is cached before its first read, so if
                                        // that read throws, the catch below removes it again.
                                        performanceCounterWrapper = new PerformanceCounterWrapper(metricDefinition.Category, metricDefinition.Name, instance);
                                        PerfCounterCache[metricDefinition] = performanceCounterWrapper;
                                    }

                                    _currentlyReadingPc = metricDefinition;
                                    // For a new counter without SingleRead this read only primes
                                    // it; the value is discarded and the counter is read again in
                                    // phase two.
                                    var singleReadValue = performanceCounterWrapper.NextValue();
                                    if (singleRead)
                                    {
                                        returnValues[i] = singleReadValue;
                                        ValueCache.Put(metricDefinitions[i], singleReadValue);
                                    }
                                    else
                                    {
                                        waitingValues[i] = performanceCounterWrapper;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    //Weird, need to remove from cache, and leave disabled. Otherwise might be bad.
                                    //cannot create... disabling
                                    if (PerfCounterCache.ContainsKey(metricDefinition))
                                    {
                                        // Dropping the wrapper means a fresh counter is created
                                        // once the disabled set is cleared, instead of reusing one
                                        // that failed.
                                        PerfCounterCache.Remove(metricDefinition);
                                    }
                                    if (!DisabledPerfCounters.ContainsKey(metricDefinition))
                                    {
                                        DisabledPerfCounters.Add(metricDefinition, null);
                                    }

                                    Log.Info(ex, $"Cannot create performance counter - disabling for {ObsoletePcsInHours} hours. Category: {metricDefinition.Category}, Name: {metricDefinition.Name}, ProcId: {metricDefinition.Pid}");
                                }
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(CachesLock);
                }
            }
            else
            {
                LogErrorObtainingPerfCounterLock();
            }


            // The pause runs outside the lock so other callers and the scheduled tasks can use the
            // caches meanwhile; if a task removes a wrapper from PerfCounterCache now,
            // waitingValues still holds it and phase two reads it anyway.
            Thread.Sleep(1000);


            // Phase two reads only the counters primed above; a lock timeout here leaves those
            // slots null, but the counters stay cached, so the next call reads them at once.
            if (Monitor.TryEnter(CachesLock, PerfCounterLockWaitTime))
            {
                try
                {
                    for (int i = 0; i < metricDefinitions.Count; i++)
                    {
                        if (waitingValues[i] != null)
                        {
                            try
                            {
                                _currentlyReadingPc = metricDefinitions[i];
                                // This second sample, taken about a second after the priming read,
                                // is the value returned and cached.
                                var counterValue = waitingValues[i].NextValue();
                                returnValues[i] = counterValue;
                                ValueCache.Put(metricDefinitions[i], counterValue);
                            }
                            catch (Exception ex)
                            {
                                //cannot create... disabling
                                if (PerfCounterCache.ContainsKey(metricDefinitions[i]))
                                {
                                    // Same handling as in phase one: the counter is dropped and
                                    // the definition disabled.
                                    PerfCounterCache.Remove(metricDefinitions[i]);
                                }
                                if (!DisabledPerfCounters.ContainsKey(metricDefinitions[i]))
                                {
                                    DisabledPerfCounters.Add(metricDefinitions[i], null);
                                }

                                Log.Info(ex, $"Cannot create performance counter - disabling for {ObsoletePcsInHours} hours. Category: {metricDefinitions[i].Category}, Name: {metricDefinitions[i].Name}, ProcId: {metricDefinitions[i].Pid}");
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(CachesLock);
                }
            }
            else
            {
                LogErrorObtainingPerfCounterLock();
            }


            return returnValues;
        }

        /// <summary>
        /// Picks the map, failure flag and pid-counter pair by whether the definition is for the
        /// Process category, so the two kinds of lookup never share a map.
        /// </summary>
        private bool GetInstance(AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition metricDefinition, out string instance)
        {
            if (metricDefinition.IsProcessCategory())
            {
                return GetInstanceFromMap(metricDefinition, out instance, this.MapPid2InstanceForProcessCategory, ref this._loadPid2InstanceMapFailedForForProcessCategory, ProcessInfoPerformanceCategoryForProcessCategory, ProcessInfoPerformanceCounterForProcessCategory);
            }
            return GetInstanceFromMap(metricDefinition, out instance, this.MapPid2Instance, ref this._loadPid2InstanceMapFailed, ProcessInfoPerformanceCategory, ProcessInfoPerformanceCounter);
        }

        /// <summary>
        /// A hit returns the stored name. A miss rebuilds the whole map and looks again; if the pid
        /// is still absent it returns true with instance null. It returns false only when the
        /// rebuild fails or is blocked by the failure flag, and each miss costs a full reload.
        /// </summary>
        private bool GetInstanceFromMap(AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition metricDefinition, out string instance, IDictionary<int, string> mapPid2Instance, ref bool loadPid2InstanceMapFailed, string processInfoPerformanceCategory, string processInfoPerformanceCounter)
        {
            if (!mapPid2Instance.TryGetValue(metricDefinition.Pid, out instance))
            {
                if (!LoadPid2InstanceMap(mapPid2Instance, ref loadPid2InstanceMapFailed, processInfoPerformanceCategory, processInfoPerformanceCounter))
                {
                    return false;
                }
                mapPid2Instance.TryGetValue(metricDefinition.Pid, out instance);
            }
            return true;
        }

        /// <summary>
        /// Holds the map's SyncRoot so a reload and the flag reset in
        /// EnableDisabledPerfCountersTask do not interleave. Once a load has failed, later calls
        /// return false at once and leave the map as it is until that task clears the flag; a
        /// failed load leaves the map empty.
        /// </summary>
        private bool LoadPid2InstanceMap(IDictionary<int, string> mapPid2Instance, ref bool loadPid2InstanceMapFailed, string processInfoPerformanceCategory, string processInfoPerformanceCounter)
        {
            lock (((System.Collections.ICollection)mapPid2Instance).SyncRoot)
            {
                if (loadPid2InstanceMapFailed)
                {
                    return false; // the next refresh cycle will come soon enough
                }

                // Cleared first, so pids of exited processes and stale names go away on every
                // reload.
                mapPid2Instance.Clear();
                if (!AttemptLoadPid2InstanceMap(processInfoPerformanceCategory, processInfoPerformanceCounter, mapPid2Instance))
                {
                    loadPid2InstanceMapFailed = true;
                    Log.Warn($"Failed to load pid instance map.  Disabling CLR metrics for {RetryPcsInHours} hours");
                    return false;
                }
            }
            return true;
        }

        private bool AttemptLoadPid2InstanceMap(string perfCategoryName, string perfCounterName, IDictionary<int, string> mapPid2Instance)
        {
            string[] instanceNames = new string[0];
            try
            {
                // The existence check and the instance list both go through the wrapper's read
                // lock; an exception from either fails the whole load.
                if (!PerformanceCounterWrapper.CounterExists(perfCounterName, perfCategoryName))
                {
                    // Mono has no pid counter; it names each process's instance "pid/name".
                    foreach (string instanceName in PerformanceCounterWrapper.GetInstanceNames(perfCategoryName))
                    {
                        int slash = instanceName.IndexOf('/');
                        // For 1234/app the text before the slash parses to pid 1234; a name with
                        // no slash, a leading slash or non-numeric text before it is skipped.
                        if (slash > 0 && int.TryParse(instanceName.Substring(0, slash), out int instancePid))
                        {
                            mapPid2Instance[instancePid] = instanceName;
                        }
                    }
                    // This branch succeeds only if at least one name parsed.
                    if (mapPid2Instance.Count > 0)
                    {
                        return true;
                    }
                    Log.Warn($"Performance counter '{perfCounterName}' does not exist in the category '{perfCategoryName}'");
                    return false;
                }

                instanceNames = PerformanceCounterWrapper.GetInstanceNames(perfCategoryName);
            }
            catch (Exception ex)
            {
                Log.Warn($"Cannot get the existence of counter '{perfCounterName}' in category '{perfCategoryName}', Failed with an exception '{ex.ToString()}'");
                return false;
            }

            // Each instance's pid counter is opened and read once, and its raw value is the pid.
            // An instance that throws is logged at Debug and skipped, a value of 0 is not stored,
            // and when two instances report the same pid the later one wins. This path returns
            // true even if no pid was mapped.
            foreach (string instanceName in instanceNames)
            {
                try
                {
                    using (var pc = new PerformanceCounterWrapper(perfCategoryName, perfCounterName, instanceName))
                    {
                        int counterInstancePid = Convert.ToInt32(pc.NextValue());
                        if (counterInstancePid != 0)
                        {
                            mapPid2Instance[counterInstancePid] = instanceName;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Debug(e, $"Could not get pid for instance name {instanceName}");
                }
            }

            return true;
        }

        /// <summary>
        /// Refreshes both maps and drops cached counters whose pid no longer maps to the instance
        /// name they were opened with. It holds CachesLock throughout, so the read path waits up to
        /// a minute for it.
        /// </summary>
        private class RemoveObsoleteProgramCountersTask : IAgentRunnable
        {
            private readonly CLRPerfCountersManager _instance;
            /// <summary>
            /// Limits the warning to the first exception seen by this task object.
            /// </summary>
            private bool _removeObsoleteProgramCounterExceptionLogged;
            public RemoveObsoleteProgramCountersTask(CLRPerfCountersManager instance)
            {
                _instance = instance;
            }
            public void run()
            {
                try
                {
                    Log.Debug("Removing obsolete PerformanceCounters");
                    lock (_instance.CachesLock)
                    {
                        // Reloads without waiting for a miss; if a failure flag is set, that map
                        // keeps its current contents.
                        _instance.LoadPid2InstanceMap(_instance.MapPid2Instance, ref _instance._loadPid2InstanceMapFailed, _instance.ProcessInfoPerformanceCategory, _instance.ProcessInfoPerformanceCounter);
                        _instance.LoadPid2InstanceMap(_instance.MapPid2InstanceForProcessCategory, ref _instance._loadPid2InstanceMapFailedForForProcessCategory, _instance.ProcessInfoPerformanceCategoryForProcessCategory, _instance.ProcessInfoPerformanceCounterForProcessCategory);

                        var obsoleteProgramCounters = new List<AlviRel.Agent.Communication.IPC.Proto.PerfCounterMetricDefinition>();

                        foreach (var pc in _instance.PerfCounterCache.Keys)
                        {
                            var performanceCounter = _instance.PerfCounterCache[pc];

                            // Example: a counter opened on instance X for pid 40 is dropped when
                            // MapPid2Instance now gives pid 40 another name or lacks pid 40.
                            if (!_instance.MapPid2Instance.ContainsKey(pc.Pid) ||
                                !performanceCounter.InstanceName.Equals(_instance.MapPid2Instance[pc.Pid]))
                            {
                                obsoleteProgramCounters.Add(pc);
                            }
                        }

                        // Removal runs in a second loop because a dictionary cannot change while
                        // its Keys are being enumerated.
                        foreach (var program in obsoleteProgramCounters)
                        {
                            Log.Debug($"Removing PerformanceCounter: {program}");
                            _instance.PerfCounterCache.Remove(program);
                        }
                    }
                }
                catch (Exception e)
                {
                    if (!_removeObsoleteProgramCounterExceptionLogged)
                    {
                        _removeObsoleteProgramCounterExceptionLogged = true;
                        Log.Warn("Exception thrown in RemoveObsoleteProgramCounter: " + e?.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Turns back on everything the read path and the map loads switched off, resetting each
        /// piece of state under the lock that guards it: CachesLock for the disabled set and each
        /// map's SyncRoot for its failure flag.
        /// </summary>
        private class EnableDisabledPerfCountersTask : IAgentRunnable
        {
            private readonly CLRPerfCountersManager _instance;
            public EnableDisabledPerfCountersTask(CLRPerfCountersManager instance)
            {
                _instance = instance;
            }
            public void run()
            {
                lock (_instance.CachesLock)
                {
                    _instance.DisabledPerfCounters.Clear();
                }
                lock (((System.Collections.ICollection)_instance.MapPid2Instance).SyncRoot)
                {
                    _instance._loadPid2InstanceMapFailed = false;
                }
                lock (((System.Collections.ICollection)_instance.MapPid2InstanceForProcessCategory).SyncRoot)
                {
                    _instance._loadPid2InstanceMapFailedForForProcessCategory = false;
                }
            }
        }

        /// <summary>
        /// Set once in the constructor from the registry.
        /// </summary>
        private readonly bool IsProcessNameFormatEnabled;
        /// <summary>
        /// Category and counter used to map pids for definitions outside the Process category,
        /// chosen by runtime version in the constructor.
        /// </summary>
        private readonly string ProcessInfoPerformanceCategory;
        private readonly string ProcessInfoPerformanceCounter;

        private readonly string ProcessInfoPerformanceCategoryForProcessCategory;
        private readonly string ProcessInfoPerformanceCounterForProcessCategory;

        /// <summary>
        /// Set when a map load fails and passed by ref into LoadPid2InstanceMap; while set, lookups
        /// that miss fail at once. Only EnableDisabledPerfCountersTask sets the flags back to
        /// false.
        /// </summary>
        private bool _loadPid2InstanceMapFailed = false;
        private bool _loadPid2InstanceMapFailedForForProcessCategory = false;
    }


    /// <summary>
    /// Thin wrapper over PerformanceCounter in which every call takes the one static RwLock shared
    /// by all wrappers.
    /// </summary>
    public class PerformanceCounterWrapper : IDisposable
    {
        /// <summary>
        /// Read lock for creation, disposal and static queries, which can run together. Upgradeable
        /// lock for NextValue, which only one thread holds at a time, so reads across all wrappers
        /// run one after another. Write lock, taken inside NextValue for the reset, is granted only
        /// after every read-lock holder leaves.
        /// </summary>
        private static readonly System.Threading.ReaderWriterLockSlim RwLock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.NoRecursion);

        public static bool CounterExists(string counterName, string categoryName)
        {
            RwLock.EnterReadLock();
            try
            {
                return PerformanceCounterCategory.CounterExists(counterName, categoryName);
            }
            finally
            {
                RwLock.ExitReadLock();
            }
        }

        public static string[] GetInstanceNames(string categoryName)
        {
            RwLock.EnterReadLock();
            try
            {
                return new PerformanceCounterCategory(categoryName).GetInstanceNames();
            }
            finally
            {
                RwLock.ExitReadLock();
            }
        }

        readonly PerformanceCounter _performanceCounter;

        public PerformanceCounterWrapper(string categoryName, string counterName, string instanceName)
        {
            RwLock.EnterReadLock();
            try
            {
                _performanceCounter = new PerformanceCounter(categoryName, counterName, instanceName);
            }
            finally
            {
                RwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Opens a counter without naming an instance.
        /// </summary>
        public PerformanceCounterWrapper(string categoryName, string counterName)
        {
            RwLock.EnterReadLock();
            try
            {
                _performanceCounter = new PerformanceCounter(categoryName, counterName);
            }
            finally
            {
                RwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// At most two reads. On the first pass hasAttemptedPCReset is false, so an
        /// InvalidOperationException triggers the reset and the loop runs again with the flag true;
        /// there the same exception no longer matches the filter and propagates, as does any other
        /// exception type on either pass.
        /// </summary>
        public float NextValue()
        {
            RwLock.EnterUpgradeableReadLock();
            try
            {
                for (bool hasAttemptedPCReset = false; true; hasAttemptedPCReset = true)
                {
                    try
                    {
                        return _performanceCounter.NextValue();
                    }
                    catch (InvalidOperationException) when (!hasAttemptedPCReset)
                    {
                        // Perf counters are broken - some sort of write-related exception.
                        // Reset perf library (clears the cached category and counter definitions).
                        // If we still hit an invalid operation exception on next try, resetting won't help.
                        RwLock.EnterWriteLock();
                        try
                        {
                            PerformanceCounter.CloseSharedResources();
                        }
                        finally
                        {
                            RwLock.ExitWriteLock();
                        }
                    }
                }
            }
            finally
            {
                RwLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Compared by the removal task against the refreshed pid map.
        /// </summary>
        public string InstanceName => _performanceCounter.InstanceName;

        public string CategoryName => _performanceCounter.CategoryName;

        public string CounterName => _performanceCounter.CounterName;

        public void Dispose()
        {
            RwLock.EnterReadLock();
            try
            {
                _performanceCounter.Dispose();
            }
            finally
            {
                RwLock.ExitReadLock();
            }
        }
    }
}
