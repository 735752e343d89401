using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// Values follow declaration order starting at FAIL = 0, so inserting a member renumbers every
    /// later one.
    /// </summary>
    public enum ManagedAgentApiStatus
    {
        FAIL,
        OK,
        BUFFER_TOO_SMALL,
        TIMEOUT,
        SAMPLING_DISABLED
    }

    /// <summary>
    /// Values follow declaration order starting at GET_THREAD_SAMPLE = 0; adding a member anywhere
    /// but the end renumbers the members after it.
    /// </summary>
    public enum ManagedAgentFunction
    {
        GET_THREAD_SAMPLE,
        GET_FUNCTION_NAMES,
        GET_THREAD_WALKING_STATS,
        GET_ACTIVE_MANAGED_THREAD_IDS,
        SHOULD_SETUP_CLR_IMPLEMENTED_METHODS_MAP,
        SET_CLR_IMPLEMENTED_METHODS_MAP,
        SET_SAMPLING_OPTIONS
    }

    /// <summary>
    /// Bookkeeping for finding the Windows Service name matching a running process that doesn't read its command-line args
    /// when it starts(!) like inetinfo.exe
    /// </summary>
    public class WindowsServicesInformation
    {
        #region Singleton
/// <summary>
/// Singleton.
/// </summary>
/// <value>The singleton.</value>
        public static WindowsServicesInformation Singleton
        {
            get { return Nested.instance; }
        }

        /// <summary>
        /// The nested class holds the instance, so the service scan in the constructor runs on the
        /// first read of Singleton rather than when the outer type is first touched.
        /// </summary>
        private sealed class Nested
        {
            internal static readonly WindowsServicesInformation instance = new WindowsServicesInformation();
        }

        #endregion
        /// <summary>
        /// Filled on first use through Logger, not in a static initializer.
        /// </summary>
        private static NLog.Logger l;
        /// <summary>
        /// One list is returned for every miss and empty input, so callers must not add to it.
        /// </summary>
        private static readonly IList<string> empty = new List<string>();
        private static readonly string[] empty_string_arr = new string[0];

        /// <summary>
        /// Builds the logger on first access and reuses it after that.
        /// </summary>
        private static NLog.Logger Logger
        {
            get { return l ?? (l = NLog.LogManager.GetCurrentClassLogger()); }
        }

        #region Members

        /// <summary>
        /// A few services could share the same executable path where only the parameters passed differs
        /// For example: "C:\WINDOWS\system32\svchost.exe -k LocalService"
        /// and           "C:\WINDOWS\system32\svchost.exe -k NetworkService"
        /// To support that we will store all the services with the same command line
        /// </summary>
        private Dictionary<string, IList<string>> serviceCommandLines;

        /// <summary>
        /// Store a pair of service name with its executable file name(not full path)
        /// A few services could share the same executable path where only the parameters passed differs
        /// For example: "C:\WINDOWS\system32\svchost.exe -k LocalService"
        /// and           "C:\WINDOWS\system32\svchost.exe -k NetworkService"
        /// will have the same "svchost"
        /// To support that we will store all the service pairs with the same name
        /// </summary>
        private Dictionary<string, IList<string>> serviceProcNames;

        /// <summary>
        /// A mapping of service names to their executables.
        /// </summary>
        private Dictionary<string, string> ServiceNameToExec;
        /// <summary>
        /// A mapping of service names to their process names.
        /// </summary>
        private Dictionary<string, string> ServiceNameToProcessName;
        #endregion Members

        /// <summary>
        /// Scans every installed service once. Each service is queried through WMI, so the cost
        /// grows with the number of services. Every dictionary ignores case, so "SvcHost" and
        /// "svchost" find the same entry.
        /// </summary>
        public WindowsServicesInformation()
        {
            serviceProcNames = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);
            serviceCommandLines = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);
            ServiceNameToExec = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            ServiceNameToProcessName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // After this call the maps are never changed, so the lookups only reflect services
            // installed when the instance was built.
            var serviceControllers = ServiceController.GetServices();

            foreach (var service in serviceControllers)
            {
                var query = string.Format(CultureInfo.CurrentCulture, "Win32_Service.Name='{0}'", service.ServiceName);
                string config;
                try
                {
                    var searcher = new ManagementObject(query);
                    config = (string)searcher.GetPropertyValue("PathName");
                }
                catch (Exception ex) when (ex is ManagementException || ex is COMException || ex is UnauthorizedAccessException)
                {
                    Logger.Warn("Could not query service {0}: {1}", service.ServiceName, ex.Message);
                    continue;
                }
                // A service whose PathName is null or empty gets no entries, so every lookup for
                // it returns empty.
                if (string.IsNullOrEmpty(config))
                {
                    Logger.Warn("Detected an illegal windows service named: {0}. Replacing name with: {1}", service.ServiceName, service.DisplayName);
                }
                else
                {
                    // Keys are the raw PathName, quotes and arguments included. Two services share
                    // a list only when their command lines match except for case.
                    IList<string> serviceList;
                    if (!serviceCommandLines.TryGetValue(config, out serviceList))
                    {
                        var commandLineList = new List<string>();
                        serviceCommandLines[config] = commandLineList;
                        serviceList = commandLineList;
                    }
                    // No duplicate check is made. Each service is added once because the scan
                    // visits each service once.
                    serviceList.Add(service.ServiceName);

                    // associate executable to service name
                    var procName = GetProcessNames(config);
                    // The service is still findable by command line even when no executable can be
                    // parsed from it.
                    if (procName != null && procName.Length > 0)
                    {
                        // procName[0] is the first argument with its quotes removed. For example,
                        // "\"C:\Windows\system32\svchost.exe\" -k netsvcs" gives
                        // C:\Windows\system32\svchost.exe.
                        ServiceNameToExec[service.ServiceName] = procName[0];

                        // associate proc name to service name
                        ServiceNameToProcessName[service.ServiceName] = Path.GetFileNameWithoutExtension(procName[0]);
                        // The process-name key drops the path and extension, so the example above
                        // is keyed as "svchost" and groups every svchost-hosted service.
                        var exef = ServiceNameToProcessName[service.ServiceName];
                        // serviceList is reused here. It now points at the process-name list, not
                        // the command-line list filled above.
                        if (!serviceProcNames.TryGetValue(exef, out serviceList))
                        {
                            var procList = new List<string>();
                            serviceProcNames[exef] = procList;
                            serviceList = procList;
                        }
                        serviceList.Add(service.ServiceName);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the service names from process name. The provided process name has no path and no extension.
        /// </summary>
        /// <returns>The service names from process name.</returns>
        /// <param name="processName">Process name.</param>
        public IList<string> GetServiceNamesFromProcessName(string processName)
        {
            // Input must have no path or extension, such as "inetinfo". "inetinfo.exe" gives no
            // match.
            if (string.IsNullOrEmpty(processName)) return empty;
            IList<string> res;

            if (serviceProcNames.TryGetValue(processName, out res))
            {
                // The stored list itself is returned, and other services with the same process
                // name share it.
                return res;
            }

            return empty;
        }

        /// <summary>
        /// Gets the service names from the command line the services are started with.
        /// </summary>
        /// <returns>The service names from command line.</returns>
        /// <param name="commandLine">Command line.</param>
        public IList<string> GetServiceNamesFromCommandLine(string commandLine)
        {
            IList<string> res;
            if (string.IsNullOrEmpty(commandLine)) return empty;

            // Only an exact match of the whole registered command line, case aside, is found.
            // Different quoting or spacing gives no match.
            if (serviceCommandLines.TryGetValue(commandLine, out res))
            {
                return res;
            }
            return empty;
        }

        /// <summary>
        /// Gets the path of the executable from service name.
        /// </summary>
        /// <returns>The executable path from service name.</returns>
        /// <param name="serviceName">Service name.</param>
        public string GetExecutablePathFromServiceName(string serviceName)
        {
            // Returns empty when the name is unknown or the service's command line gave no
            // arguments.
            if (string.IsNullOrEmpty(serviceName)) return string.Empty;
            string res;
            if (ServiceNameToExec.TryGetValue(serviceName, out res))
            {
                return res;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the name of the process from service name.
        /// </summary>
        /// <returns>The process name from service name. For example, "inetinfo".</returns>
        /// <param name="serviceName">Service name.</param>
        public string GetProcessNameFromServiceName(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                return string.Empty;
            }
            string res;
            if (ServiceNameToProcessName.TryGetValue(serviceName, out res))
            {
                return res;
            }
            // Only this lookup logs a miss. The other lookups return empty without logging.
            Logger.Warn("Failed to lookup process name by using the service name {0}", serviceName);
            return string.Empty;
        }

        /// <summary>
        /// Gets the name of the application from a commandline, taken from its first argument.
        /// </summary>
        /// <returns>The application from command line or empty string if we couldn't find a match.</returns>
        /// <param name="commandLine">Command line.</param>
        public string GetApplicationFromCommandLine(string commandLine)
        {
            if (string.IsNullOrEmpty(commandLine))
            {
                return string.Empty;
            }

            // Splits the command line with the same rules as Windows, so a quoted path that
            // contains spaces stays a single argument.
            var args = GetProcessNames(commandLine);

            if (args == null || args.Length <= 0 || string.IsNullOrEmpty(args[0]))
            {
                return string.Empty;
            }

            return GetFileNameWithoutExtension(args[0]);
        }

        /// <summary>
        /// Gets the filename of the given path. For known extensions the extension is left out.
        /// </summary>
        /// <returns>The file name.</returns>
        /// <param name="filePath">File path.</param>
        public string GetFileNameWithoutExtension(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty;
            }

            var extension = Path.GetExtension(filePath);
            if (extension == null)
            {
                return Path.GetFileName(filePath);
            }

            if (extension.Equals("", StringComparison.OrdinalIgnoreCase) || extension == "")
            {
                return Path.GetFileNameWithoutExtension(filePath);
            }

            return Path.GetFileName(filePath);
        }

        /// <summary>
        /// Gets the process names given a command line.
        /// </summary>
        /// <returns>The process names.</returns>
        /// <param name="commandLine">Command line.</param>
        private string[] GetProcessNames(string commandLine)
        {
            if (string.IsNullOrEmpty(commandLine))
            {
                return empty_string_arr;
            }
            int numberOfArgs;

            // the pointer to the argument list.
            var ptrToArgs = IntPtr.Zero;
            string[] args = null;
            // The finally block releases the buffer from CommandLineToArgvW whether or not parsing
            // succeeds.
            try
            {
                // get pointer to args.
                ptrToArgs = NativeMethods.CommandLineToArgvW(commandLine, out numberOfArgs);
                if (ptrToArgs != IntPtr.Zero)
                {
                    args = new string[numberOfArgs];
                    for (var i = 0; i < numberOfArgs; i++)
                    {
                        // The native result is an array of pointers to wide strings. Entry i is
                        // read at offset i * IntPtr.Size, which is 8 bytes on a 64-bit process and
                        // 4 on a 32-bit one. Each string is copied to managed memory before the
                        // buffer is freed.
                        args[i] = Marshal.PtrToStringUni(Marshal.ReadIntPtr(ptrToArgs, i * IntPtr.Size));
                    }
                    return args;
                }
            }
            finally
            {
                NativeMethods.LocalFree(ptrToArgs);
            }

            // Reached when CommandLineToArgvW returns a null pointer; callers get an empty array,
            // not null.
            return empty_string_arr;
        }

        /// <summary>
        /// Thin wrappers over the Win32 calls used to split command lines.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr CommandLineToArgvW(string commandLine, out int numberOfArgs);

            [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
            [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
            public static extern IntPtr LocalFree(IntPtr handle);
        }
    }
}
