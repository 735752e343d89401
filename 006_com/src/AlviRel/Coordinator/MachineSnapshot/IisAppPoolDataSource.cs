/*
 * Gathers per-application-pool IIS figures for a machine snapshot by joining two WMI performance
 * classes on pool name, then adds currently executing requests read through ServerManager.
 * PrepareForCollection must run before Collect or TryGetAppPoolName. It rebuilds the pid-to-pool
 * and pool-to-worker-counter maps from the W3SVC_W3WP query and fetches the HTTP request queue
 * objects that Collect later iterates. Collect fills the caller's list, up to AppPoolsLimit
 * entries, with each pool's request rate, arrival rate, queue item age and up to
 * ExecutingRequestsLimit requests. The maps and the collection are instance state that every
 * PrepareForCollection replaces, so one preparation and its Collect belong together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace AlviRel.Coordinator.MachineSnapshot
{
    class IisAppPoolDataSource
    {
        /// <summary>
        /// Cap on entries added to the caller's list per Collect; pools beyond it still count
        /// toward the warning but are skipped.
        /// </summary>
        private const int AppPoolsLimit = 200;
        /// <summary>
        /// Cap on executing requests recorded per pool, counted across all of that pool's worker
        /// processes together.
        /// </summary>
        private const int ExecutingRequestsLimit = 100;
        
        private const string HttpServiceRequestQueuesWmiClass = "Win32_PerfFormattedData_Counters_HTTPServiceRequestQueues";
        private const string W3svcw3wpWmiClass = "Win32_PerfFormattedData_W3SVCW3WPCounterProvider_W3SVCW3WP";
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.snapshot.IISAppPoolDataSource");

        /// <summary>
        /// Filled by InitializeAppPoolData from W3SVC_W3WP instance names and read by
        /// TryGetAppPoolName; null until PrepareForCollection has run.
        /// </summary>
        private Dictionary<uint, string> _pidsToAppPools;
        /// <summary>
        /// Maps a pool name to its W3SVC_W3WP counters object; when one pool appears under several
        /// instances, the last one enumerated wins.
        /// </summary>
        private Dictionary<string, ManagementBaseObject> _appPoolsToMgmtObjects;
        private ManagementObjectCollection _appPoolMgmtObjects;

        private readonly ManagementObjectSearcher _httpRequestServiceQueuesQuery;
        private readonly ManagementObjectSearcher _w3svcw3wpQuery;

        public IisAppPoolDataSource()
        {
            // Each searcher is built once and queried again on every Get call, so each preparation
            // reads current counter values.
            _httpRequestServiceQueuesQuery = new ManagementObjectSearcher(string.Format("Select * from {0}", HttpServiceRequestQueuesWmiClass)); 
            _w3svcw3wpQuery = new ManagementObjectSearcher(string.Format("Select * from {0}", W3svcw3wpWmiClass)); 
        }

        public void PrepareForCollection()
        {
            // The maps are rebuilt before the queue objects are fetched, because Collect looks up
            // each queue name in these maps.
            InitializeAppPoolData();
            _appPoolMgmtObjects = GetAppPools();
        }

        public ManagementObjectCollection GetAppPools()
        {
            return _httpRequestServiceQueuesQuery.Get();
        }

        /// <summary>
        /// Returns false for any pid that was not seen at the last PrepareForCollection.
        /// </summary>
        public bool TryGetAppPoolName(uint pid, out string appPoolName)
        {
            return this._pidsToAppPools.TryGetValue(pid, out appPoolName);
        }


        public void Collect(IList<DotNetAppPoolInformation> outAppPools)
        {
            Log.Trace($"App pool data collection started. There are {_appPoolMgmtObjects.Count} app pools.");

            // This is only a warning; the cap itself is enforced per item inside the loop.
            if (_appPoolMgmtObjects.Count > AppPoolsLimit)
            {
                Log.Warn($"Machine snapshot can only contain {AppPoolsLimit} app pools, the rest will be dropped.");
            }

            if (_appPoolMgmtObjects.Count == 0)
            {
                Log.Debug($"{HttpServiceRequestQueuesWmiClass} WMI query returned 0 app pools.");
            }

            foreach (var mgmtObject in _appPoolMgmtObjects)
            {
                // Every enumerated object is disposed, including those skipped for the cap or for
                // missing counters.
                using (mgmtObject) // Dispose management object when we're done.
                {
                    if (outAppPools.Count >= AppPoolsLimit)
                        continue; // we could break here, and cycle will be exited right away in that case, 
                                  // but for better code hygiene sake, let's continue and got an IDisposable Management object instead.

                    var name = (string) mgmtObject["Name"];

                    try
                    {
                        ManagementBaseObject w3wpObject;
                        // The join key is the pool name parsed from the W3SVC_W3WP instance name;
                        // a queue name with no match is left out of the snapshot.
                        if (!_appPoolsToMgmtObjects.TryGetValue(name, out w3wpObject))
                        {
                            Log.Debug(
                                $"Unable to find application pool {name} in {W3svcw3wpWmiClass}. This application pool entry will be skipped in current machine snapshot");
                            continue;
                        }

                        // The casts assume the WMI property types; a type mismatch or a null value
                        // throws into the catch, which drops only this pool.
                        var appPool = new DotNetAppPoolInformation
                        {
                            Name = name ?? string.Empty,
                            RequestsPerSec = (uint) w3wpObject["RequestsPerSec"],
                            ArrivalRate = (ulong) mgmtObject["ArrivalRate"],
                            MaxQueueItemAge = (ulong) mgmtObject["MaxQueueItemAge"]
                        };

                        // Fills the new entry's own request list before the entry is added.
                        GetExecutingRequestsForAppPool(name, appPool.ExecutingRequests);

                        outAppPools.Add(appPool);
                    }
                    catch (Exception e)
                    {
                        // A failure affects only this pool: it is logged and the loop moves on to
                        // the next one.
                        Log.Debug(e, $"Failed collecting machine snapshot AppPool data for AppPool: {name}.");
                    }
                }
            }

            Log.Trace("App pool data collection ended.");
        }

        /// <summary>
        /// Splits a W3SVC_W3WP instance name at its first underscore into a pid and a pool name.
        /// For example, "1234_My_Pool" gives pid 1234 and "My_Pool". "_Total" gives an empty first
        /// part and is rejected, as is any name with no underscore or with a non-numeric prefix. On
        /// false, pid is 0 and appPoolName is null.
        /// </summary>
        private static bool GetPidAndAppPoolNameFromW3WPPerfCounterInstanceName(string instance, out uint pid, out string appPoolName)
        {
            pid = 0;
            appPoolName = null;

            var parts = instance.Split(new[] { '_' }, 2);
            if (parts.Length != 2)
            {
                Log.Debug($"Unexpected application pool name {instance} in {W3svcw3wpWmiClass}. Expected at least one '_'."); // just in case they change meaning of '_', e.g. ~23_MyAppPool@$_
                return false;
            }

            if (string.IsNullOrEmpty(parts[0]))
                return false;

            if (!UInt32.TryParse(parts[0], out pid))
                return false;

            appPoolName = parts[1];
            return true;
        }

        /// <summary>
        /// Builds new dictionaries and assigns them only at the end, so the fields never hold a
        /// half-filled map; instances whose names fail to parse are left out of both maps.
        /// </summary>
        private void InitializeAppPoolData()
        {
            var appObjects = new Dictionary<string, ManagementBaseObject>();
            var pidsToAppPools = new Dictionary<uint, string>();

            foreach (var mgmtObject in _w3svcw3wpQuery.Get())
            {
                uint pid;
                string appPoolName;

                if (GetPidAndAppPoolNameFromW3WPPerfCounterInstanceName((string) mgmtObject["Name"], out pid,
                    out appPoolName))
                {
                    appObjects[appPoolName] = mgmtObject;
                    // Each pid maps to one pool, while the same pool can appear under several
                    // pids.
                    pidsToAppPools[pid] = appPoolName;
                }
            }

            _appPoolsToMgmtObjects = appObjects;
            _pidsToAppPools = pidsToAppPools;
        }

        /// <summary>
        /// Opens a ServerManager for each call and disposes it afterwards; a pool unknown to
        /// ServerManager leaves the list empty. The break on the cap exits only the inner loop, so
        /// each later worker process hits the same check on its first request and stops there.
        /// </summary>
        private static void GetExecutingRequestsForAppPool(string appPoolName, IList<DotNetAppPoolRequest> outAppPoolRequests)
        {
            using (Microsoft.Web.Administration.ServerManager iisManager = new Microsoft.Web.Administration.ServerManager())
            {
                Microsoft.Web.Administration.ApplicationPool appPool = iisManager.ApplicationPools[appPoolName];
                if (appPool == null)
                {
                    Log.Debug($"Failed getting currently executing requests for application pool {appPoolName}. Unable to find application pool in ServerManager");
                    return;
                }

                foreach (Microsoft.Web.Administration.WorkerProcess workerProcess in appPool.WorkerProcesses)
                {
                    Microsoft.Web.Administration.RequestCollection requests = workerProcess.GetRequests(ExecutingRequestsLimit);
                    foreach (Microsoft.Web.Administration.Request request in requests)
                    {
                        // Checked before each add, so the list ends with at most
                        // ExecutingRequestsLimit items; the count in the warning is the size of
                        // this worker process's collection, not the pool total.
                        if (outAppPoolRequests.Count >= ExecutingRequestsLimit)
                        {
                            Log.Warn($"App pool {appPoolName} has {requests.Count} executing requests. Machine snapshot can only contain {ExecutingRequestsLimit} requests per app pool, the rest will be dropped.");
                            break;
                        }

                        // A null Url or Verb is stored as an empty string.
                        outAppPoolRequests.Add(new DotNetAppPoolRequest
                        {
                            Url = request.Url ?? string.Empty,
                            Verb = request.Verb ?? string.Empty,
                            TimeElapsed = request.TimeElapsed
                        });
                    }
                }
            }
        }
    }
}
