/*
 * Builds the identifiers and names the agent reports for its host and node. A custom host ID from
 * an environment variable or system property takes precedence over the container or machine ID.
 * Azure and Service Fabric names are composed from SystemInformation values. Several processes on
 * one machine can share a Service Fabric base name, so a numbered suffix is claimed by creating a
 * named system-wide mutex and keeping it in a dictionary until DisposeNodeName closes it. Once a
 * custom host ID is found, it is cached under its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.util.system;

namespace AlviRel.Agent.Conf
{
    internal class Naming
    {
        /// <summary>
        /// Suffixes 0 to 999 are tried, and 0 stands for the bare name.
        /// </summary>
        private const int MaxNodeNameSuffix = 1000;
        /// <summary>
        /// The stripped mutex name is cut so that the base plus the suffix digits never exceeds
        /// this many characters.
        /// </summary>
        private const int MutexNameMaxLength = 260;
        private const string NodeNameMutexPrefix = "Global\\TORLELIN_NODE_";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.ConfigurationManager");

        // limited scope mutex for synchronizing with exclusive mutex setups
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Maps each claimed node name to the mutex whose ownership keeps that name reserved. It is
        /// guarded by SyncRoot.
        /// </summary>
        private static readonly Dictionary<string, Mutex> NamePreserveMutexes = new Dictionary<string, Mutex>();
        private static readonly IContainerNaming ContainerNaming = new WindowsContainerNaming();

        public static string GenerateUniqueHostId()
        {
            // A configured custom ID wins, and otherwise the container or machine ID is used.
            return CustomDefinedId() ?? GetHostId();
        }

        public static string GenerateUniqueNodeId()
        {
            return CustomDefinedId() ?? GetHostId();
        }

        private static string GetHostId()
        {
            // The container naming in use returns null, so this resolves to the machine ID.
            return ContainerNaming.GetShortContainerId() ?? SystemInformation.MachineId;
        }

        public static string GenerateAzureTierName()
        {
            // Outside a web job the tier is the site name followed by the virtual application
            // path. For a web job it is the job name alone.
            if (!SystemInformation.IsAzureWebJob())
            {
                return SystemInformation.AzureWebSiteName + SystemInformation.AzureVirtualApplicationPath;
            }
            
            return SystemInformation.AzureWebJobName;
        }

        public static string GenerateAzureNodeName()
        {
            if (!SystemInformation.IsAzureWebJob())
            {
                return SystemInformation.MachineId + "-" + SystemInformation.AzureWebSiteHostName + SystemInformation.AzureVirtualApplicationPath;
            }

            return SystemInformation.MachineId + "-" + SystemInformation.AzureWebSiteHostName + "-" + SystemInformation.AzureWebJobName;
        }

        public static string GenerateServiceFabricTierName()
        {
            return SystemInformation.ServiceFabricAppNameWithoutPrefix + '\\' + SystemInformation.ServiceFabricFullCodePackageName;
        }

        public static string GenerateServiceFabricNodeName()
        {
            // The base name "app\package-node" is made unique per process by the suffix search
            // below.
            return GenerateUniqueNodeNameWithSuffixAndPreserveIt(
                SystemInformation.ServiceFabricAppNameWithoutPrefix +
                '\\' +
                SystemInformation.ServiceFabricFullCodePackageName +
                '-' +
                SystemInformation.ServiceFabricNodeName);
        }

        public static string GenerateUniqueNodeNameWithSuffixAndPreserveIt(string nodeName)
        {
            string prefix = nodeName;
            // Only letters and digits go into the mutex name, so a node name "App\Pkg-Node1" adds
            // "AppPkgNode1" to the prefix.
            string mutexName = NodeNameMutexPrefix + new string(Array.FindAll(prefix.ToCharArray(), char.IsLetterOrDigit));

            for (int i = 0; i < MaxNodeNameSuffix; ++i)
            {
                // i = 0 tries the bare name, and i = 3 tries "name-3". The mutex name, by
                // contrast, always gets the digits, including "0".
                string tempNodeName = i > 0 ? $"{prefix}-{i:D}" : prefix;

                string tempMutexSuffix = $"{i:D}";
                // With a 262-character base and suffix "12", the first 258 characters are kept and
                // "12" is appended, giving 260.
                var tempMutexName = mutexName.Substring(0, Math.Min(mutexName.Length, MutexNameMaxLength - tempMutexSuffix.Length)) + tempMutexSuffix;

                Log.Debug($"Try to use node name '{tempNodeName}' with mutex '{tempMutexName}'");
                try
                {
                    // Initial ownership is requested, and mutexCreated is true only when no one
                    // held a mutex of that name. That means the name is free.
                    var mutex = new Mutex(true, tempMutexName, out bool mutexCreated);

                    if (mutexCreated)
                    {
                        lock (SyncRoot)
                        {
                            // Keeping the mutex referenced here is what holds the reservation
                            // until DisposeNodeName.
                            NamePreserveMutexes.Add(tempNodeName, mutex);
                        }
                        Log.Debug($"Selected to use node name '{tempNodeName}' with mutex '{tempMutexName}'");
                        return tempNodeName;
                    }
                    else
                    {
                        // Someone else holds this name, so the handle is released and the next
                        // suffix is tried.
                        mutex.Close();
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    
                }
                catch (Exception e)
                {
                    // Access denial falls through to the next suffix. Any other error stops the
                    // search and returns the bare name without reserving it.
                    Log.Warn(e, $"Use unprefixed name. Unexpected exception on opening mutex {tempMutexName}");
                    return prefix;
                }
            }

            // All 1000 candidates were taken or denied, so the unreserved bare name is used.
            Log.Warn($"Could not find any valid name for prefix {prefix}");
            return prefix;
        }

        /// <summary>
        /// Closes and forgets the mutex for a reserved name, which frees it for other processes.
        /// Names never reserved are ignored.
        /// </summary>
        public static void DisposeNodeName(string nodeName)
        {
            lock (SyncRoot)
            {
                if (NamePreserveMutexes.TryGetValue(nodeName, out Mutex mutex))
                {
                    NamePreserveMutexes.Remove(nodeName);
                    mutex.Close();
                }
            }
        }

        private static readonly Object _syncRoot = new Object();
        /// <summary>
        /// A null value means no custom ID has been found yet, so every call reads the environment
        /// again until one appears.
        /// </summary>
        private static string _customDefinedHostID = null;

        private static string ConcurrentReadHostID()
        {
            lock (_syncRoot)
            {
                return _customDefinedHostID;
            }
        }

        private static void ConcurrentWriteHostID(string hostId)
        {
            lock (_syncRoot)
            {
                _customDefinedHostID = hostId;
            }
        }

        private static string CustomDefinedId()
        {
            // caching the env variable and system properties to avoid re-reversing them when this method called more than once
            string hostId = ConcurrentReadHostID();
            if (hostId != null)
            {
                return hostId;
            }

            // The environment variable is checked before the system property, so it wins when both
            // are set.
            if ((hostId = SystemUtils.getenv("ALVIREL_AGENT_UNIQUE_HOST_ID")) != null)
            {
                Log.Info($"Found env variable [{"ALVIREL_AGENT_UNIQUE_HOST_ID"}] for unique host identifier [{hostId}]");
            }
            else if ((hostId = SystemUtils.getProperty("alvirel.agent.uniqueHostId")) != null)
            {
                Log.Info($"Found system property [{"alvirel.agent.uniqueHostId"}] for unique host identifier [{hostId}]");

            }

            if (hostId != null)
            {
                // Only a found value is cached, which keeps a later-set variable or property
                // discoverable.
                ConcurrentWriteHostID(hostId);
            }
            return hostId;
        }
    }
}
