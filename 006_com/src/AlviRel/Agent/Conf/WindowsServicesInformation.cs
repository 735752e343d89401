/*
 * Builds an in-memory index of the installed Windows services when constructed. Each service's
 * launch command line comes from WMI (Win32_Service.PathName) and is split with CommandLineToArgvW
 * to find its executable. Four case-insensitive maps link full command lines, executable paths and
 * process names to service names, and the public lookups only read these maps, returning empty
 * results rather than null for unknown or empty input. The scan happens once per instance, so the
 * shared Singleton does not see services installed or changed after it was built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Management;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using AlviRel.Log;

namespace AlviRel.Agent.Conf
{
    public class WindowsServicesInformation
    {
        /// <summary>
        /// Process name, meaning the executable's file name without extension, mapped to every
        /// service launched from that executable; several services can share one.
        /// </summary>
        private readonly Dictionary<string, IList<string>> ProcessNameToServices = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> ServiceNameToExecutablePath = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> ServiceNameToProcessName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keyed by the raw PathName with its arguments, so two services share a key only when
        /// their whole command lines are equal apart from case.
        /// </summary>
        private readonly Dictionary<string, IList<string>> ServiceLaunchCommandLineToServices = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);

        public WindowsServicesInformation()
        {
            // A ManagementException, COMException or UnauthorizedAccessException while querying
            // skips just that service; any other exception leaves the constructor.
            foreach (ServiceController service in ServiceController.GetServices())
            {
                string BinaryPathName = null;
                try
                {
                    // PathName is the full launch command line, possibly quoted and with
                    // arguments, e.g. "C:\Svc\run.exe" -k group.
                    var mo = new ManagementObject(string.Format(CultureInfo.InvariantCulture, "Win32_Service.Name='{0}'", service.ServiceName));
                    BinaryPathName = (string)mo.GetPropertyValue("PathName");
                }
                catch (Exception ex) when (ex is ManagementException || ex is COMException || ex is UnauthorizedAccessException)
                {
                    Log.Warn($"Could not query service '{service.ServiceName}': {ex.Message}");
                    continue;
                }

                // A service without a path is logged and left out of every map.
                if (string.IsNullOrEmpty(BinaryPathName))
                {
                    Log.Warn($"Could not get binary path name for service '{service.ServiceName} ({service.DisplayName})'");
                }
                else
                {
                    IList<string> services;

                    if (!ServiceLaunchCommandLineToServices.TryGetValue(BinaryPathName, out services))
                    {
                        services = new List<string>();
                        ServiceLaunchCommandLineToServices[BinaryPathName] = services;
                    }
                    services.Add(service.ServiceName);

                    // The first argv token is the executable path; the process name drops any
                    // extension through Path.GetFileNameWithoutExtension, unlike the
                    // GetFileNameWithoutExtension method below, which strips only .exe and .dll.
                    // Example: "C:\Svc\run.exe" -k group gives path C:\Svc\run.exe and process
                    // name run.
                    var launchCmdLineParts = GetArgsFromCommandLine(BinaryPathName);
                    if (launchCmdLineParts != null && launchCmdLineParts.Length > 0)
                    {

                        // Indexer assignment, so a repeated service name overwrites instead of
                        // throwing.
                        ServiceNameToExecutablePath[service.ServiceName] = launchCmdLineParts[0];

                        string processName = ServiceNameToProcessName[service.ServiceName] = Path.GetFileNameWithoutExtension(launchCmdLineParts[0]);
                        IList<string> servicesByProcessName;
                        if (!ProcessNameToServices.TryGetValue(processName, out servicesByProcessName))
                        {
                            servicesByProcessName = new List<string>();
                            ProcessNameToServices[processName] = servicesByProcessName;
                        }
                        servicesByProcessName.Add(service.ServiceName);

                    }
                    
                }
            }
        }

        /// <summary>
        /// Shared by every empty lookup; non-empty results are the maps' own lists, so adding to
        /// any returned list changes what later calls return.
        /// </summary>
        private static readonly IList<string> EmptyList = new List<string>();
        private static readonly string[] EmptyArray = new string[0];
        
        public IList<string> GetServiceNamesFromProcessName(string processName)
        {
            if (!string.IsNullOrEmpty(processName))
            {
                IList<string> result;
                if (ProcessNameToServices.TryGetValue(processName, out result))
                {
                    return result;
                }
            }
            return EmptyList;
        }

        /// <summary>
        /// Exact match, ignoring case, on the whole command line as stored from PathName.
        /// </summary>
        public IList<string> GetServiceNamesFromCommandLine(string commandLine)
        {
            if (!string.IsNullOrEmpty(commandLine))
            {
                IList<string> result;
                if (ServiceLaunchCommandLineToServices.TryGetValue(commandLine, out result))
                {
                    return result;
                }
            }
            return EmptyList;
        }

        /// <summary>
        /// Deferred: nothing is read until the caller enumerates. Matching is always by substring,
        /// and each matching command line contributes all of its services.
        /// </summary>
        public IEnumerable<string> GetServiceNamesFromMatchingCommandLinePatterns(string searchPatterns)
        {
            foreach (var commandLine in GetMatchingCommandLinePatterns(searchPatterns, false))
            {
                foreach (var serviceName in ServiceLaunchCommandLineToServices[commandLine])
                    yield return serviceName;
            }
        }

        public IEnumerable<string> GetMatchingCommandLinePatterns(string searchPatterns, bool exactMatch = false)
        {
            if (!string.IsNullOrEmpty(searchPatterns))
            {
                // With exactMatch and an existing exact key, only that key is yielded; otherwise,
                // including exactMatch with no exact key, every key containing the pattern,
                // ignoring case, is yielded, e.g. "run.exe" matches "C:\Svc\run.exe" -k group.
                if (exactMatch && ServiceLaunchCommandLineToServices.ContainsKey(searchPatterns))
                {
                    yield return searchPatterns;
                }
                else
                {
                    foreach (var commandLine in ServiceLaunchCommandLineToServices.Keys)
                    {
                        if (commandLine.IndexOf(searchPatterns, StringComparison.OrdinalIgnoreCase) >= 0)
                            yield return commandLine;
                    }
                }
            }
        }

        public string GetExecutablePathFromServiceName(string serviceName)
        {
            if (!string.IsNullOrEmpty(serviceName))
            {
                string result;
                if (ServiceNameToExecutablePath.TryGetValue(serviceName, out result))
                {
                    return result;
                }
            }
            return string.Empty;
        }

        public string GetProcessNameFromServiceName(string serviceName)
        {
            if (!string.IsNullOrEmpty(serviceName))
            {
                string result;
                if (ServiceNameToProcessName.TryGetValue(serviceName, out result))
                {
                    return result;
                }
                // Unknown names are logged as a warning, and an empty string is returned rather
                // than null.
                Log.Warn($"Service {serviceName} does not exist.");
            }
            return string.Empty;
        }

        public string GetApplicationFromCommandLine(string commandLine)
        {
            if (!string.IsNullOrEmpty(commandLine))
            {
                // Uses the first token of any command line, e.g. "C:\App\worker.exe" /x gives
                // "worker".
                var launchCmdLineParts = GetArgsFromCommandLine(commandLine);
                if (launchCmdLineParts != null && launchCmdLineParts.Length > 0 && !string.IsNullOrEmpty(launchCmdLineParts[0]))
                {
                    return GetFileNameWithoutExtension(launchCmdLineParts[0]);
                }
            }
            return string.Empty;
        }

        public string GetFileNameWithoutExtension(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                // Only .exe and .dll, in any case, are stripped; e.g. "Svc.DLL" gives "Svc" but
                // "tool.BAT" stays "tool.BAT".
                var fileExtension = Path.GetExtension(filePath).ToUpperInvariant();

                if (fileExtension == ".EXE" || fileExtension == ".DLL")
                {
                    return Path.GetFileNameWithoutExtension(filePath);
                }
                else
                {
                    return Path.GetFileName(filePath);
                }
            }

            return string.Empty;
        }

        private string[] GetArgsFromCommandLine(string commandLine)
        {
            if (!string.IsNullOrEmpty(commandLine))
            {
                var pointer = IntPtr.Zero;
                try
                {
                    int count;
                    // CommandLineToArgvW returns one allocated block of pointers to wide strings
                    // and sets count to their number.
                    pointer = SafeNativeMethods.CommandLineToArgvW(commandLine, out count);
                    if (pointer != IntPtr.Zero)
                    {
                        string[] args = new string[count];
                        for (int i = 0; i < count; i++)
                        {
                            // Each string is copied into managed memory before the block is freed;
                            // pointers are IntPtr.Size apart, so the same code reads both 32- and
                            // 64-bit layouts.
                            args[i] = Marshal.PtrToStringUni(Marshal.ReadIntPtr(pointer, i * IntPtr.Size));
                        }

                        return args;
                    }
                }
                finally
                {
                    // Releases the block on every path, including when a copy throws.
                    SafeNativeMethods.LocalFree(pointer);
                }
            }

            // Returned for empty input or a failed parse, so callers never receive null.
            return EmptyArray;
        }
        
        /// <summary>
        /// The instance is created when this nested type is initialized, not when
        /// WindowsServicesInformation is constructed directly, and a static field initializer runs
        /// once per application domain.
        /// </summary>
        private sealed class SingletonHolder
        {
            public static WindowsServicesInformation Singleton = new WindowsServicesInformation();
        }

        public static WindowsServicesInformation Singleton
        {
            get
            {
                return SingletonHolder.Singleton;
            }
        }
        
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Agent.Conf.WindowsServicesInformation");

        private static class SafeNativeMethods
        {
            [DllImport("shell32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern IntPtr CommandLineToArgvW(
            [MarshalAs(UnmanagedType.LPWStr)]
            string lpCmdLine,

            out int pNumArgs);

            [DllImport("kernel32.dll", SetLastError = true)]
            [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
            public static extern IntPtr LocalFree(IntPtr handle);
        }
    }
}
