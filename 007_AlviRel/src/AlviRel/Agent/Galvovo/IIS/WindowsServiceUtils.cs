using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AlviRel.Properties;
using AlviRel.Infrastructure.Common;
using Microsoft.Win32;
using System.ServiceProcess;

namespace AlviRel.Agent.Galvovo.IIS {
    /// <summary>
    ///     Helper methods for dealing with IIS as a Windows Service.
    /// </summary>
    internal static class WindowsServiceUtils {
        /// <summary>
        ///     Cleans up a Service that may have stale env variables containing info for registering the profiler
        /// </summary>
        /// <param name="name">Name of the Service that may have the environment variables we need to remove</param>
        public static void CleanUPService(string name) {
            // The key is opened writable because the filtered environment is written back to it.
            using (RegistryKey serviceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                                                                             string.Format(
                                                                                           "SYSTEM\\CurrentControlSet\\services\\{0}\\Parameters",
                                                                                           name), true)) {
                // A service without a Parameters key has nothing to clean.
                if (serviceKey == null) {
                    return;
                }

                if (serviceKey.GetValue("Environment") == null) {
                    return;
                }

                // Only a multi-string value is filtered; a value of any other kind is left as it
                // is.
                if (serviceKey.GetValueKind("Environment") == RegistryValueKind.MultiString) {
                    string[] filteredValues
                        = FilterServiceEnv((string[])serviceKey.GetValue("Environment"));
                    serviceKey.SetValue("Environment", filteredValues,
                                        RegistryValueKind.MultiString);
                }
            }
        }

        /// <summary>
        ///     Checks the running status of  a Windows Service
        /// </summary>
        /// <param name="serviceName">Name of the Service that may have the environment variables</param>
        /// <returns>True if the Service is currently Running, false otherwise</returns>
        public static bool IsServiceRunning(string serviceName) {
            var service = new ServiceController(serviceName);
            try {
                // Any state other than Stopped, including StartPending or StopPending, counts as
                // running.
                return !service.Status.Equals(ServiceControllerStatus.Stopped);
            }
            catch (Exception) {
                //service is not running, return false
                return false;
            }
        }

        /// <summary>
        ///     Used to restart the WAS service.
        /// </summary>
        /// <param name="name">The name of the WAS service</param>
        /// <returns>OperationResult object chronicling the success or failure of the operation.</returns>
        public static ExtendedOperationResult RestartService(string name) {
            var eor = new ExtendedOperationResult();
            eor.AddResult(StopService(name));
            eor.AddResult(StartService(name));
            return eor;
        }

        /// <summary>
        ///     Used to start the selected windows service.
        /// </summary>
        /// <param name="name">The name of the Windows Service</param>
        /// <returns>OperationResult object chronicling the success or failure of the operation</returns>
        [SuppressMessage("AlviRel.Reliability", "ADYN003:MethodWithExpectationOfReturnValueHasPossibleEmptyCatch",
                         Justification = "This needs to happen no matter the exception type.")]
        
        public static ExtendedOperationResult StartService(string name) {
            var eor = new ExtendedOperationResult();
            eor.AddInformation(string.Format(Resources.IISServiceUtils_StartingService, name));
            var service = new ServiceController(name);

            // Start is skipped when the service is already running; otherwise this waits with no
            // timeout.
            if (service.Status != ServiceControllerStatus.Running) {
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running);
            }
            eor.AddInformation(string.Format(Resources.IISServiceUtils_StartedService, name));
            return eor;
        }

        /// <summary>
        ///     Used to stop the running windows service.
        /// </summary>
        /// <param name="name">The name of the Windows service</param>
        /// <returns>OperationResult object chronicling the success or failure of the operation.</returns>
        [SuppressMessage("AlviRel.Reliability", "ADYN003:MethodWithExpectationOfReturnValueHasPossibleEmptyCatch",
                         Justification = "This needs to happen no matter the exception type.")]
        
        public static ExtendedOperationResult StopService(string name) {
            var eor = new ExtendedOperationResult();
            eor.AddInformation(string.Format(Resources.IISServiceUtils_StoppingService, name));
            var service = new ServiceController(name);

            // WaitForStatus has no timeout, so a service that never stops blocks here.
            if (service.Status != ServiceControllerStatus.Stopped) {
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped);
            }
            eor.AddInformation(string.Format(Resources.IISServiceUtils_StoppedService, name));
            return eor;
        }

        /// <summary>
        ///     Filters our stale env variables from a Service
        /// </summary>
        /// <param name="values">Array of values to search for and delete</param>
        /// <returns>an array of un-modified env variables</returns>
        private static string[] FilterServiceEnv(IEnumerable<string> values) {
            var unwanted = new Dictionary<string, bool>
            {
                {"COMPLUS_ProfAPI_ProfilerCompatibilitySetting", true},
                {"COR_ENABLE_PROFILING",true},
                {"COR_PROFILER", true}
            };

            var filtered = new List<string>();
            foreach (var str in values) {
                var wanted = false;
                // Only entries of the form NAME=value with exactly one '=' are checked; for
                // example "COR_PROFILER=x" is dropped but "COR_PROFILER=a=b" is kept.
                var parts = str.Split('=');
                if (parts != null && parts.Length == 2) {
                    var value = parts[0];
                    // Spaces around the name are ignored, but the match stays case-sensitive.
                    value = value.Trim();
                    if (unwanted.ContainsKey(value))
                    {
                        // "wanted" here means the entry matched an unwanted name and will be
                        // dropped.
                        wanted = true;
                    }
                }
                if (!wanted) {
                    // Every entry not matched is kept in its original order.
                    filtered.Add(str);
                }
            }

            return filtered.ToArray();
        }
    }
}
