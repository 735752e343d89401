/*
 * Finds .NET profiler settings in the Windows registry that would compete with the agent's own
 * profiler, reports them, and switches them off. It also reads and writes a few values under the
 * agent's own registry key. The public Is... checks scan the machine-wide environment, the
 * .NETFramework key, every service key and every loaded user hive, and return
 * ExtendedOperationResult messages. As a side effect, the service and user scans record what they
 * find in two instance collections. DisableAny3rdPartyProfiler acts on those collections, so on
 * one instance the checks must run first, or the per-service and per-user steps have nothing to
 * process. Static helpers report the IIS major version, the install directory and a config-upgrade
 * status stored as an integer.
 */
namespace AlviRel.Agent.Galvovo.Registry
{
    #region Using

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using AlviRel.Infrastructure.Common;
    using AlviRel.Infrastructure.Common.Logging;
    using AlviRel.Properties;
    using Microsoft.Win32;

    #endregion

    using P = AlviRel.Properties;

    /// <summary>
    /// Holds detection state between the check methods and DisableAny3rdPartyProfiler. Because the
    /// state lives in instance fields, the scan and the disable step must use the same object.
    /// </summary>
    internal class WindowsRegistryConfigurationHandling
    {
        public const string Caption = "AlviRel .NET Agent Configuration";
        /// <summary>
        /// The ProgID the agent itself registers. In the machine-level and service checks, any
        /// other COR_PROFILER value counts as a competing profiler.
        /// </summary>
        private const string AlviRelProfilerProgId = "AlviRel.AgentProfiler";
        private const string EmptyProfilerProgId = "Invalid_Profiler_ProgID_";
        /// <summary>
        /// The COR_ENABLE_PROFILING value the machine-level checks accept. Any other non-null
        /// string, including an empty one, is reported.
        /// </summary>
        private const string DefaultProfilerEnabled = "1";
	    /// <summary>
	    /// The value written into the machine-wide COR_ENABLE_PROFILING when the agent takes over
	    /// the global environment.
	    /// </summary>
	    private const string CoreEnableProfileEnvironmentVariableValue = "1";
        /// <summary>
        /// Parent of every Windows service key, opened relative to HKEY_LOCAL_MACHINE and
        /// enumerated by the service scan.
        /// </summary>
        private const string ServicesRegistryKeyName = @"SYSTEM\CurrentControlSet\services";
        private const string EnvironmentRegistryKeyName = "Environment";
        /// <summary>
        /// Machine-wide environment variables, opened relative to HKEY_LOCAL_MACHINE.
        /// </summary>
        private static readonly string EnvironmentVariablesRegistryKeyName = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";
        /// <summary>
        /// The .NETFramework key, where profiler values can also be set directly instead of as
        /// environment variables.
        /// </summary>
        private static readonly string DotNetProfilerRegistryKeyName = @"SOFTWARE\Microsoft\.NETFramework";
        private const string CoreProfilerEnvironmentVariableName = "COR_PROFILER";
        private const string CoreEnableProfileEnvironmentVariableName = "COR_ENABLE_PROFILING";
        private const string CoreProfilerPathEnvironmentVariableName = "COR_PROFILER_PATH";
        /// <summary>
        /// Used in two ways. It is passed to RegistryRenameUtilities.BackupRegistryValue, and it is
        /// prepended to matching entries of multi-string Environment values. For example,
        /// "COR_PROFILER={x}" becomes "_renamed_COR_PROFILER={x}", which no longer starts with
        /// "COR_PROFILER=".
        /// </summary>
        private const string DefaultRegistryRenameExtension = "_renamed_";
        /// <summary>
        /// Separator between name and value in a multi-string Environment entry, such as
        /// "COR_ENABLE_PROFILING=1".
        /// </summary>
        private const string RegistryValueMultiStringKeyValueDevider = "=";
        /// <summary>
        /// Concatenates two strings with nothing between them. It is used both to build "NAME="
        /// prefixes and to prepend the rename extension.
        /// </summary>
        private const string DefaultCombineFormatString = "{0}{1}";
        /// <summary>
        /// The agent's key under HKEY_LOCAL_MACHINE. It holds InstallationDir and
        /// ConfigUpgradeStatus.
        /// </summary>
        private const string DotNetAgentRegistryKey = @"SOFTWARE\AlviRel\dotNet Agent";
        /// <summary>
        /// Length of the root name "HKEY_LOCAL_MACHINE". GetLocalMachineRootKeyFreeRegistryKeyName
        /// skips this many characters plus the backslash that follows.
        /// </summary>
        private const int LocalMachineRegistryKeyNameLength = 18;
        /// <summary>
        /// Backing field for Logger, created on first access.
        /// </summary>
        private static Logger _logger;

        /// <summary>
        /// Stored in the registry as its integer value, so Failed is 0 and CompleteWithNoUpgrade is
        /// 4. Reordering the members would change how stored values are read.
        /// </summary>
        public enum ConfigUpgradeStatus
        {
            Failed,
            SuccessNoDelete,
            SuccessWithDelete,
            Complete,
            CompleteWithNoUpgrade
        }

        private static Logger Logger
        {
            get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "CommandLineConfiguration")); }
        }

        /// <summary>
        /// Maps a profiler GUID or ProgID, or the empty-value placeholder text, to what was found
        /// for it. ProcessFound3rdProfiler and RegisteryDetected3rdPartyProfileIssue fill it, and
        /// DisableAny3rdPartyProfilerOverideForServices reads it. Nothing in this class clears it,
        /// so entries from earlier scans on the same instance remain.
        /// </summary>
        private readonly Dictionary<string, ProfilerInformation> profileIdToProfilerInformationDictionary;
        /// <summary>
        /// Full registry names of user Environment keys that hold any profiler variable. It is
        /// refilled by each user scan and read by UpdateUserSpecificEnvironmentValues.
        /// </summary>
        private readonly List<string> usersWith3rdPartyProfilerEnvironmentVariables;

        public WindowsRegistryConfigurationHandling()
        {
            profileIdToProfilerInformationDictionary = new Dictionary<string, ProfilerInformation>();
            usersWith3rdPartyProfilerEnvironmentVariables = new List<string>();
        }

        /// <summary>
        /// Returns the InstallationDir value with a trailing backslash, so callers can append file
        /// names directly. For example, "C:\Agent" becomes "C:\Agent\", while "C:\Agent\" is
        /// returned unchanged. Returns null when the key is missing, the value is missing or empty,
        /// or the value is not a string.
        /// </summary>
        public static string GetInstallationDir()
        {
            using (var windowsKey = Registry.LocalMachine.OpenSubKey(DotNetAgentRegistryKey))
            {
                if (windowsKey != null)
                {
                    var installationDir = windowsKey.GetValue("InstallationDir") as string;
                    if (!string.IsNullOrEmpty(installationDir))
                    {
                        return installationDir.EndsWith("\\") ? installationDir : installationDir + "\\";
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tries the newer InetStp location first and falls back to the W3SVC Parameters key only
        /// when the first lookup yields -1. The result, -1 when neither source has a version, is
        /// logged before it is returned.
        /// </summary>
        public static int GetIISMajorVersion()
        {
            var majorVersionNumber = GetIIS7OrHigherMajorVersion();

            if (majorVersionNumber == -1)
            {
                majorVersionNumber = GetIIS6MajorVersion();
            }

            LogIISMajorVersionDetails(majorVersionNumber);
            return majorVersionNumber;
        }

        private static int GetIIS7OrHigherMajorVersion()
        {
            var majorVersionNumber = -1;

            using (var registryKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp", false))
            {
                if (registryKey != null)
                {
                    // GetValue returns the supplied default of -1 when MajorVersion is absent. A
                    // DWORD value comes back boxed as int, which the cast unboxes.
                    majorVersionNumber = (int)registryKey.GetValue("MajorVersion", -1);
                }
            }

            return majorVersionNumber;
        }

        private static int GetIIS6MajorVersion()
        {
            var majorVersionNumber = -1;

            using (var registryKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\W3SVC\Parameters", false))
            {
                if (registryKey != null)
                {
                    majorVersionNumber = (int)registryKey.GetValue("MajorVersion", -1);
                }
            }

            return majorVersionNumber;
        }

        /// <summary>
        /// Chooses one of three log entries. -1 means IIS was not found, values below 6 are logged
        /// as unsupported, and anything else is logged as found.
        /// </summary>
        private static void LogIISMajorVersionDetails(int majorVersionNumber)
        {
            if (majorVersionNumber == -1)
            {
                Logger.LogError(LoggingResources.ResourceManager, "WindowsRegistryConfigurationHandling_LogIISMajorVersionDetailsIISNotFound");
            }
            else if (majorVersionNumber < 6)
            {
                Logger.LogError(LoggingResources.ResourceManager, "WindowsRegistryConfigurationHandling_LogIISMajorVersionDetailsIISNotSuppported", majorVersionNumber.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                Logger.LogInformation(LoggingResources.ResourceManager, "WindowsRegistryConfigurationHandling_LogIISMajorVersionDetails_IISSupportIISFound", majorVersionNumber.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Turns a REG_SZ value into a one-element list and a REG_MULTI_SZ value into a list of its
        /// entries. A missing value or any other value kind gives an empty list, never null.
        /// </summary>
        private static List<string> GetStringValue(RegistryKey registryKey, string valueName)
        {
            List<string> valueStrings;
            var value = registryKey.GetValue(valueName);

            var valueString = value as string;
            if (valueString != null)
            {
                valueStrings = new List<string> { valueString };
            }
            else
            {
                var valueStringArray = value as string[];
                if (valueStringArray != null)
                {
                    valueStrings = new List<string>(valueStringArray);
                }
                else
                {
                    valueStrings = new List<string>();
                }
            }

            return valueStrings;
        }



        /// <summary>
        /// Stops at the first entry that starts with "COR_PROFILER=", "COR_ENABLE_PROFILING=" or
        /// "COR_PROFILER_PATH=", and returns the text after its last '='. Entry order decides what
        /// is reported. For ["PATH=x", "COR_ENABLE_PROFILING=1", "COR_PROFILER={g}"], the output is
        /// "1", not "{g}". The out value is an empty string when nothing matches.
        /// </summary>
        private static bool Find3rdPartyProfiler(IEnumerable<string> values, out string coreProfilerGuidOrProgId)
        {
            coreProfilerGuidOrProgId = String.Empty;

            var profilerFound = false;

            foreach (var coreProfilerGuidString in values)
            {
                if (coreProfilerGuidString.StartsWith(GetRegistryValueKeyValueSeparatedIncludingName(CoreProfilerEnvironmentVariableName))
                    || coreProfilerGuidString.StartsWith(GetRegistryValueKeyValueSeparatedIncludingName(CoreEnableProfileEnvironmentVariableName))
                    || coreProfilerGuidString.StartsWith(GetRegistryValueKeyValueSeparatedIncludingName(CoreProfilerPathEnvironmentVariableName)))
                {
                    coreProfilerGuidOrProgId = RetrieveCoreProfilerGuidOrProgId(coreProfilerGuidString);
                    profilerFound = true;
                    break;
                }
            }

            return profilerFound;
        }

        /// <summary>
        /// Keeps the part after the last '=' and removes double quotes. For example,
        /// "COR_PROFILER=\"{g}\"" yields "{g}". If the result is empty, as for "COR_PROFILER=", it
        /// is replaced with the resource placeholder text. This keeps dictionary keys and messages
        /// from being blank. Exceptions are only logged, and null is returned.
        /// </summary>
        private static string RetrieveCoreProfilerGuidOrProgId(string completeValueString)
        {
            string coreProfilerGuidString = null;
            try
            {
                var valueStringComponenets = completeValueString.Split('=');
                if (valueStringComponenets.Length != 0)
                {
                    coreProfilerGuidString = valueStringComponenets[valueStringComponenets.Length - 1].Replace("\"", String.Empty);
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
            }

            if (coreProfilerGuidString != null && coreProfilerGuidString == String.Empty)
            {
                coreProfilerGuidString = P.Resources.EmptyRegistryValueDefined;
            }
            return coreProfilerGuidString;
        }

        /// <summary>
        /// Checks the machine-wide environment only. A COR_PROFILER value other than the agent's
        /// ProgID is reported first. Otherwise, a COR_ENABLE_PROFILING value other than "1" is
        /// reported. Either case also records the machine Environment key under the profiler ID.
        /// Values stored as non-string kinds are read as null and treated as absent.
        /// </summary>
        public ExtendedOperationResult IsAny3rdPartyProfilerInstalled()
        {
            var result = new ExtendedOperationResult();

            using (var environmentRegistryKey = Registry.LocalMachine.OpenSubKey(EnvironmentVariablesRegistryKeyName))
            {
                if (environmentRegistryKey != null)
                {
                    string coreProfilerEnvironmentVariableValue = environmentRegistryKey.GetValue(CoreProfilerEnvironmentVariableName) as string;
                    var coreEnableProfileEnvironmentVariableValue = environmentRegistryKey.GetValue(CoreEnableProfileEnvironmentVariableName) as string;
	                var coreProfilerPathEnvironmentVariableValue = environmentRegistryKey.GetValue(CoreProfilerPathEnvironmentVariableName) as string;

                    if (coreProfilerEnvironmentVariableValue != null && coreProfilerEnvironmentVariableValue != AlviRelProfilerProgId)
                    {
                        if (coreProfilerEnvironmentVariableValue == String.Empty)
                        {
                            coreProfilerEnvironmentVariableValue = P.Resources.EmptyRegistryValueDefined;
                        }

                        // Records the key under the COR_PROFILER value after substituting the
                        // empty-value placeholder, so an empty COR_PROFILER and a missing one
                        // share the same dictionary entry.
                        RegisteryDetected3rdPartyProfileIssue(coreProfilerEnvironmentVariableValue, environmentRegistryKey);
                        result.AddError(string.Format(P.Resources.WindowsRegistryConfigurationHandlingErrorCoreProfile,
                           coreProfilerEnvironmentVariableValue, CoreProfilerEnvironmentVariableName));
                    }
                    else if (coreEnableProfileEnvironmentVariableValue != null && coreEnableProfileEnvironmentVariableValue != DefaultProfilerEnabled)
                    {
                        if (coreEnableProfileEnvironmentVariableValue == String.Empty)
                        {
                            coreEnableProfileEnvironmentVariableValue = P.Resources.EmptyRegistryValueDefined;
                        }

                        // COR_PROFILER is either missing or equal to the agent ProgID here. A
                        // missing value is grouped under the placeholder text rather than under a
                        // null key, which the Dictionary would reject.
                        RegisteryDetected3rdPartyProfileIssue(
                           String.IsNullOrEmpty(coreProfilerEnvironmentVariableValue)
                              ? P.Resources.EmptyRegistryValueDefined
                              : coreProfilerEnvironmentVariableValue, environmentRegistryKey);
                        result.AddError(string.Format(P.Resources.WindowsRegistryConfigurationHandlingErrorCoreProfilerEnabled, 
                           CoreEnableProfileEnvironmentVariableName, coreEnableProfileEnvironmentVariableValue));
                    }
	                // Checked independently of the two branches above, so a machine with
	                // COR_PROFILER_PATH set can produce a second error alongside the first.
	                if (coreProfilerPathEnvironmentVariableValue != null)
	                {
                        RegisteryDetected3rdPartyProfileIssue(
                           String.IsNullOrEmpty(coreProfilerEnvironmentVariableValue)
                              ? P.Resources.EmptyRegistryValueDefined
                              : coreProfilerEnvironmentVariableValue, environmentRegistryKey);
                        result.AddError(string.Format(P.Resources.WindowsRegistryConfigurationHandlingErrorCoreProfilerEnabled, 
                           CoreEnableProfileEnvironmentVariableName, coreProfilerPathEnvironmentVariableValue));
		            }
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the same COR_PROFILER and COR_ENABLE_PROFILING rules to the .NETFramework key,
        /// but only reports. Unlike the environment check, it records nothing in the dictionary. A
        /// SecurityException on opening is logged as a warning, and the returned result then
        /// carries no error for this key.
        /// </summary>
        public ExtendedOperationResult IsDotnetProfilerInstalled()
        {
            var result = new ExtendedOperationResult();

            var localMachineRegistryKey = Registry.LocalMachine;
            try
            {
                using (var dotNetProfileRegistryKey = localMachineRegistryKey.OpenSubKey(DotNetProfilerRegistryKeyName))
                {
                    if (dotNetProfileRegistryKey != null)
                    {
                        string coreProfilerEnvironmentVariableValue = dotNetProfileRegistryKey.GetValue(CoreProfilerEnvironmentVariableName) as string;
                        var coreEnableProfileEnvironmentVariableValue = dotNetProfileRegistryKey.GetValue(CoreEnableProfileEnvironmentVariableName) as string;
                        var coreProfilerPathEnvironmentVariableValue = dotNetProfileRegistryKey.GetValue(CoreProfilerPathEnvironmentVariableName) as string;

                        if (coreProfilerEnvironmentVariableValue != null && coreProfilerEnvironmentVariableValue != AlviRelProfilerProgId)
                        {
                            if (coreProfilerEnvironmentVariableValue == String.Empty)
                            {
                                coreProfilerEnvironmentVariableValue = P.Resources.EmptyRegistryValueDefined;
                            }
                            result.AddError(string.Format(P.Resources.WindowsRegistryConfigurationHandlingErrorCoreProfile,
                               coreProfilerEnvironmentVariableValue, CoreProfilerEnvironmentVariableName));
                        }
                        else if (coreEnableProfileEnvironmentVariableValue != null && coreEnableProfileEnvironmentVariableValue != DefaultProfilerEnabled)
                        {
                            if (coreEnableProfileEnvironmentVariableValue == String.Empty)
                            {
                                coreEnableProfileEnvironmentVariableValue = P.Resources.EmptyRegistryValueDefined;
                            }
                            result.AddError(string.Format(P.Resources.WindowsRegistryConfigurationHandlingErrorCoreProfilerEnabled, 
                               CoreEnableProfileEnvironmentVariableName, coreEnableProfileEnvironmentVariableValue));
                        }

                        if (coreProfilerPathEnvironmentVariableValue != null)
                        {
                            result.AddError(string.Format(P.Resources.WindowsRegistryConfigurationHandlingErrorCoreProfilerEnabled,
                               CoreEnableProfileEnvironmentVariableName, coreProfilerPathEnvironmentVariableValue));
                        }
                    }
                }
            }
            catch (System.Security.SecurityException securityException)
            {
                Logger.LogWarning(string.Format(P.Resources.AccessDeniedWarning, securityException.Message));
            }

            return result;
        }

        /// <summary>
        /// Walks every subkey of the services key and checks each one. A SecurityException on one
        /// service is logged and skipped, so a single unreadable service does not stop the scan.
        /// The outer catch covers failure to open or enumerate the parent key.
        /// </summary>
        public ExtendedOperationResult IsAnyWindowsServiceEnvironmentsOverwrittenWith3rdPartyProfiler()
        {
            var result = new ExtendedOperationResult();

            var localMachineRegistryKey = Registry.LocalMachine;

            try
            {
                using (var servicesRegistryKey = localMachineRegistryKey.OpenSubKey(ServicesRegistryKeyName))
                {
                    if (servicesRegistryKey != null)
                    {
                        foreach (var windowsServiceKeyName in servicesRegistryKey.GetSubKeyNames())
                        {
                            try
                            {
                                using (var windowsServiceRegistryKey = servicesRegistryKey.OpenSubKey(windowsServiceKeyName))
                                {
                                    if (windowsServiceRegistryKey != null)
                                    {
                                        // Besides returning messages, this call records the
                                        // service in the profiler dictionary.
                                        // DisableAny3rdPartyProfiler later uses that record.
                                        result.AddResult(Find3rdPartyProfilerOverwritungWindowsRegistry(windowsServiceRegistryKey, windowsServiceKeyName));
                                    }
                                }
                            }
                            catch (System.Security.SecurityException securityException)
                            {
                                Logger.LogWarning(string.Format(P.Resources.AccessDeniedWarning, securityException.Message));
                            }
                        }
                    }
                }
            }
            catch (System.Security.SecurityException securityException)
            {
                Logger.LogWarning(string.Format(P.Resources.AccessDeniedWarning, securityException.Message));
            }

            return result;
        }

        /// <summary>
        /// Checks the Environment subkey of every hive loaded under HKEY_USERS. The list is cleared
        /// first, so repeated scans do not accumulate stale user keys. No exceptions are caught
        /// here, so a hive that cannot be opened ends the scan with an exception.
        /// </summary>
        public ExtendedOperationResult IsAnyUserSpecificEnvironmentsOverwrittenWith3rdPartyProfiler()
        {
            var result = new ExtendedOperationResult();
            var users = Registry.Users;
            usersWith3rdPartyProfilerEnvironmentVariables.Clear();

            foreach (var userKeyName in users.GetSubKeyNames())
            {
                using (var userRegistryKey = users.OpenSubKey(userKeyName))
                {
                    if (userRegistryKey != null)
                    {
                        using (var environmentRegistryKey = userRegistryKey.OpenSubKey(EnvironmentRegistryKeyName))
                        {
                            if (environmentRegistryKey != null)
                            {
                                result.AddResult(IsUserSpecific3rpPartyProfilerFound(environmentRegistryKey));
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A service can carry environment variables either as an Environment subkey or as an
        /// Environment multi-string value, and both forms are checked. A service that has both is
        /// recorded twice.
        /// </summary>
        private ExtendedOperationResult Find3rdPartyProfilerOverwritungWindowsRegistry(RegistryKey windowsServiceRegistryKey, string windowsServiceIdentifier)
        {
            var result = CheckForSubKeyEnvironmentSettings(windowsServiceRegistryKey, windowsServiceIdentifier);

            result.AddResult(CheckForRegistryValueEnvironmentSettings(windowsServiceRegistryKey, windowsServiceIdentifier));

            return result;
        }

        /// <summary>
        /// The branches are tried in order, and at most one records the service. A COR_PROFILER
        /// value other than the agent's comes first. Next comes COR_ENABLE_PROFILING: either it is
        /// set to anything but "1", or it is "1" while COR_PROFILER is missing. Finally,
        /// COR_PROFILER_PATH being present is enough. The service key, not its Environment subkey,
        /// is passed on, so the display name and stored key name belong to the service.
        /// </summary>
        private ExtendedOperationResult CheckForSubKeyEnvironmentSettings(RegistryKey registryKey, string windowsServiceName)
        {
            var result = new ExtendedOperationResult();

            using (var environmentRegistryKey = registryKey.OpenSubKey(EnvironmentRegistryKeyName))
            {
                if (environmentRegistryKey != null)
                {
                    string coreProfilerEnvironmentVariableValue = environmentRegistryKey.GetValue(CoreProfilerEnvironmentVariableName) as string;
                    var coreEnableProfileEnvironmentVariableValue = environmentRegistryKey.GetValue(CoreEnableProfileEnvironmentVariableName) as string;
	                var coreProfilerPathEnvironmentVariableValue = environmentRegistryKey.GetValue(CoreProfilerPathEnvironmentVariableName) as string;

                    if (coreProfilerEnvironmentVariableValue != null && coreProfilerEnvironmentVariableValue != AlviRelProfilerProgId)
                    {
                        result.AddResult(ProcessFound3rdProfiler(windowsServiceName, registryKey, coreProfilerEnvironmentVariableValue));
                    }
                    else if ((coreEnableProfileEnvironmentVariableValue != null && coreEnableProfileEnvironmentVariableValue != DefaultProfilerEnabled) || (coreProfilerEnvironmentVariableValue != AlviRelProfilerProgId && coreEnableProfileEnvironmentVariableValue == DefaultProfilerEnabled))
                    {
                        // COR_PROFILER may be null in this branch. ProcessFound3rdProfiler maps a
                        // null or empty ID to the placeholder text.
                        result.AddResult(ProcessFound3rdProfiler(windowsServiceName, registryKey, coreProfilerEnvironmentVariableValue));
                    }
                    else if (coreProfilerPathEnvironmentVariableValue != null)
                    {
                        result.AddResult(ProcessFound3rdProfiler(windowsServiceName, registryKey, coreProfilerEnvironmentVariableValue));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the service's Environment value through GetStringValue. Only when one of the three
        /// variable prefixes is present is the service recorded, under the value
        /// Find3rdPartyProfiler extracted.
        /// </summary>
        private ExtendedOperationResult CheckForRegistryValueEnvironmentSettings(RegistryKey windowsServiceRegistryKey, string windowsServiceName)
        {
            var result = new ExtendedOperationResult();

            var environmentVariables = GetStringValue(windowsServiceRegistryKey, EnvironmentRegistryKeyName);
            string coreProfilerGuid;

            if (environmentVariables != null)
            {
                if (environmentVariables.Count > 0)
                {
                    if (Find3rdPartyProfiler(environmentVariables, out coreProfilerGuid))
                    {
                        result.AddResult(ProcessFound3rdProfiler(windowsServiceName, windowsServiceRegistryKey, coreProfilerGuid));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Runs four steps in a fixed order: take over the machine environment, back up the
        /// .NETFramework values, back up the recorded user values, then back up the recorded
        /// service settings. Each step catches its own exceptions and adds them to the merged
        /// result, so a failure in one step does not stop the later steps.
        /// </summary>
        public ExtendedOperationResult DisableAny3rdPartyProfiler()
        {
            var result = DeleteGlobalEnvironmentValues();
            result.AddResult(DeleteDotnetProfilerValues());
	        result.AddResult(UpdateUserSpecificEnvironmentValues());
	        result.AddResult(DisableAny3rdPartyProfilerOverideForServices());

            return result;
        }

        /// <summary>
        /// Acts only on services recorded by an earlier
        /// IsAnyWindowsServiceEnvironmentsOverwrittenWith3rdPartyProfiler call on this instance.
        /// With an empty dictionary it returns an empty result.
        /// </summary>
        private ExtendedOperationResult DisableAny3rdPartyProfilerOverideForServices()
        {
            var result = new ExtendedOperationResult();

            using (var localMachineRegistryKey = Registry.LocalMachine)
            {
                foreach (var profilerInformation in profileIdToProfilerInformationDictionary.Values)
                {
                    result.AddResult(Disable3rdPartyProfile5Settings(localMachineRegistryKey, profilerInformation));
                }
            }

            return result;
        }

        /// <summary>
        /// Reopens, writable, each user Environment key recorded by the last user scan. The stored
        /// names are full names starting with "HKEY_USERS\", so RemoveHKeyPrefix makes them
        /// relative to Registry.Users. Keys that no longer exist are skipped. Exceptions per key
        /// are caught, so the remaining users are still processed.
        /// </summary>
        private ExtendedOperationResult UpdateUserSpecificEnvironmentValues()
        {
            var result = new ExtendedOperationResult();
            try
            {
                using (var users = Registry.Users)
                {
                    foreach (var userEnvironmentRegistryKeyName in usersWith3rdPartyProfilerEnvironmentVariables)
                    {
                        var userRegistryKeyName = RemoveHKeyPrefix(userEnvironmentRegistryKeyName);
                        using (var environmentRegistryKey = users.OpenSubKey(userRegistryKeyName, true))
                        {
                            if (environmentRegistryKey != null)
                            {
                                try
                                {
                                    // All three variables are passed for backup, whichever one
                                    // caused the key to be recorded.
                                    RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey,
                                        CoreEnableProfileEnvironmentVariableName, DefaultRegistryRenameExtension);
                                    RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey,
                                        CoreProfilerEnvironmentVariableName, DefaultRegistryRenameExtension);
	                                RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey,
		                                CoreProfilerPathEnvironmentVariableName, DefaultRegistryRenameExtension);

                                    Logger.LogInformation(Resources.ResourceManager, "WindowsRegistryConfigurationHandling_UpdateUserSpecificEnvironmentValuesExecuted", userEnvironmentRegistryKeyName);
                                }
                                catch (Exception exception)
                                {
                                    Logger.LogException(exception);
                                    result.AddError(exception.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                result.AddError(exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Records the key name and reports the first of the three variables present. Unlike the
        /// machine and service checks, any presence counts, including COR_PROFILER set to the
        /// agent's own ProgID or COR_ENABLE_PROFILING set to "1".
        /// </summary>
        private ExtendedOperationResult IsUserSpecific3rpPartyProfilerFound(RegistryKey registryKey)
        {
            var result = new ExtendedOperationResult();

            string coreProfilerEnvironmentVariableValue = registryKey.GetValue(CoreProfilerEnvironmentVariableName) as string;
            var coreEnableProfileEnvironmentVariableValue = registryKey.GetValue(CoreEnableProfileEnvironmentVariableName) as string;
	        var coreProfilerPathEnvironmentVariableValue = registryKey.GetValue(CoreProfilerPathEnvironmentVariableName) as string;

            if (coreProfilerEnvironmentVariableValue != null)
            {
                usersWith3rdPartyProfilerEnvironmentVariables.Add(registryKey.Name);
                result.AddError(string.Format(Resources.WindowsRegistryConfigurationHandlingErrorCoreProfileSetInUserEnvironmentVariable,
                    coreProfilerEnvironmentVariableValue, registryKey.Name, CoreProfilerEnvironmentVariableName));
            }
            else if (coreEnableProfileEnvironmentVariableValue != null)
            {
                usersWith3rdPartyProfilerEnvironmentVariables.Add(registryKey.Name);
                result.AddError(string.Format(Resources.WindowsRegistryConfigurationHandlingErrorCoreProfilerUserEnvironmentVariableLevelEnabled,
                    CoreEnableProfileEnvironmentVariableName, registryKey, coreEnableProfileEnvironmentVariableValue));
            }
            else if (coreProfilerPathEnvironmentVariableValue != null)
            {
                usersWith3rdPartyProfilerEnvironmentVariables.Add(registryKey.Name);
                result.AddError(string.Format(Resources.WindowsRegistryConfigurationHandlingErrorCoreProfilerUserEnvironmentVariableLevelEnabled,
                    CoreEnableProfileEnvironmentVariableName, registryKey, coreProfilerPathEnvironmentVariableValue));
            }

            return result;
        }

        /// <summary>
        /// Opens the machine-wide environment key writable and overwrites the profiler variables
        /// with the agent's settings, rather than backing them up. Each write returns its own
        /// result, so one failed write does not prevent the others.
        /// </summary>
        private static ExtendedOperationResult DeleteGlobalEnvironmentValues()
        {
            var result = new ExtendedOperationResult();

            try
            {
                using (var localMachineRegistryKey = Registry.LocalMachine)
                {
                    if (localMachineRegistryKey != null)
                    {
                        using (var environmentRegistryKey = localMachineRegistryKey.OpenSubKey(EnvironmentVariablesRegistryKeyName, true))
                        {
                            if (environmentRegistryKey != null)
                            {
                                // After these two writes, COR_ENABLE_PROFILING is "1" and
                                // COR_PROFILER is the agent ProgID, which are exactly the values
                                // IsAny3rdPartyProfilerInstalled accepts.
                                result.AddResult(SetEnvironmentVariable(environmentRegistryKey, CoreEnableProfileEnvironmentVariableName, CoreEnableProfileEnvironmentVariableValue));
                                result.AddResult(SetEnvironmentVariable(environmentRegistryKey, CoreProfilerEnvironmentVariableName, AlviRelProfilerProgId));
	                            result.AddResult(SetEnvironmentVariable(environmentRegistryKey, CoreProfilerPathEnvironmentVariableName, GetInstallationDir()));
								result.AddResult(DeleteEnvironmentVariable(environmentRegistryKey, CoreProfilerPathEnvironmentVariableName));
							}
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                result.AddError(exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Opens the .NETFramework key writable and passes all three profiler values to the backup
        /// helper. Failures such as denied write access are logged and returned as an error instead
        /// of being thrown.
        /// </summary>
        private static ExtendedOperationResult DeleteDotnetProfilerValues()
        {
            var result = new ExtendedOperationResult();

            try
            {
                using (var localMachineRegistryKey = Registry.LocalMachine)
                {
                    if (localMachineRegistryKey != null)
                    {
                        using (var environmentRegistryKey = localMachineRegistryKey.OpenSubKey(DotNetProfilerRegistryKeyName, true))
                        {
                            if (environmentRegistryKey != null)
                            {
                                RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey, CoreEnableProfileEnvironmentVariableName, DefaultRegistryRenameExtension);
                                RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey, CoreProfilerEnvironmentVariableName, DefaultRegistryRenameExtension);
                                RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey, CoreProfilerPathEnvironmentVariableName, DefaultRegistryRenameExtension);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                result.AddError(exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Always writes the value as REG_SZ, replacing whatever kind was there before. On success
        /// it adds an information message naming the variable and value. On failure it adds the
        /// exception message as an error.
        /// </summary>
        private static ExtendedOperationResult SetEnvironmentVariable(RegistryKey environmentRegistryKey, string environmentVariableName, string environmentVariableValue)
        {
            var result = new ExtendedOperationResult();

            try
            {
                environmentRegistryKey.SetValue(environmentVariableName, environmentVariableValue, RegistryValueKind.String);
                result.AddInformation(string.Format(LoggingResources.WindowsRegistryConfigurationHandling_OverrideGlobalEnvironmentValueSuccess, environmentVariableName, environmentVariableValue));
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                result.AddError(exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Handles the subkey form of a service's environment. Each of the three variables in the
        /// Environment subkey is backed up, with one log line per variable. A service without an
        /// Environment subkey gets an empty result.
        /// </summary>
        private static ExtendedOperationResult BackupWindowsServiceEnvironmentSubKey(RegistryKey windowsServiceRegistryKey)
        {
            var result = new ExtendedOperationResult();

            try
            {
                using (var environmentRegistryKey = windowsServiceRegistryKey.OpenSubKey(EnvironmentRegistryKeyName, true))
                {
                    if (environmentRegistryKey != null)
                    {
                        RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey, CoreProfilerEnvironmentVariableName, DefaultRegistryRenameExtension);
                        Logger.LogInformation(LoggingResources.ResourceManager, "WindowsRegistryConfigurationHandling_BackupWindowsServiceEnvironmentSubKeySuccced",
                          environmentRegistryKey.Name, CoreProfilerEnvironmentVariableName);
                        RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey, CoreEnableProfileEnvironmentVariableName, DefaultRegistryRenameExtension);
                        Logger.LogInformation(LoggingResources.ResourceManager, "WindowsRegistryConfigurationHandling_BackupWindowsServiceEnvironmentSubKeySuccced",
                          environmentRegistryKey.Name, CoreEnableProfileEnvironmentVariableName);
                        RegistryRenameUtilities.BackupRegistryValue(environmentRegistryKey, CoreProfilerPathEnvironmentVariableName, DefaultRegistryRenameExtension);
                        Logger.LogInformation(LoggingResources.ResourceManager, "WindowsRegistryConfigurationHandling_BackupWindowsServiceEnvironmentSubKeySuccced",
                          environmentRegistryKey.Name, CoreProfilerPathEnvironmentVariableName);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                result.AddError(exception.Message);
            }
            return result;
        }

        /// <summary>
        /// Strips the root key name and its backslash. For example,
        /// "HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\Foo" becomes
        /// "SYSTEM\CurrentControlSet\services\Foo". The input must start with the 18-character root
        /// name, or the wrong prefix is cut off.
        /// </summary>
        private static string GetLocalMachineRootKeyFreeRegistryKeyName(string registryKey)
        {
            return registryKey.Substring(LocalMachineRegistryKeyNameLength + 1);
        }

        /// <summary>
        /// DeleteValue is called with throwOnMissingValue set to false, so a value that is already
        /// absent still produces the success message.
        /// </summary>
        private static ExtendedOperationResult DeleteEnvironmentVariable(RegistryKey registryKey, string valueName)
        {
            var result = new ExtendedOperationResult();

            try
            {
                registryKey.DeleteValue(valueName, false);
                result.AddInformation(string.Format(LoggingResources.WindowsRegistryConfigurationHandling_DeleteEnvironmentSucceeded, valueName));
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                result.AddError(exception.Message);
            }

            return result;
        }

        /// <summary>
        /// The stored key names are full names produced by RegistryKey.ToString, so they are made
        /// relative to rootKey before being opened writable. Both the subkey form and the
        /// multi-string value form are processed for each service. Services whose key no longer
        /// exists are skipped.
        /// </summary>
        private static ExtendedOperationResult Disable3rdPartyProfile5Settings(RegistryKey rootKey, ProfilerInformation profilerInformation)
        {
            var result = new ExtendedOperationResult();

            foreach (var modifiedWindowsService in profilerInformation.ModifiedWindowsServices)
            {
                foreach (var registryKey in modifiedWindowsService.RegistryKeys)
                {
                    var subKey = GetLocalMachineRootKeyFreeRegistryKeyName(registryKey);
                    using (var windowsServiceRegistryKey = rootKey.OpenSubKey(subKey, true))
                    {
                        if (windowsServiceRegistryKey != null)
                        {
                            result.AddResult(BackupWindowsServiceEnvironmentSubKey(windowsServiceRegistryKey));
                            result.AddResult(BackupWindowsServiceEnvironmentValue(windowsServiceRegistryKey));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Prefixes every entry that starts with one of the three "NAME=" patterns with the rename
        /// extension, then writes the whole list back. For example, ["PATH=x", "COR_PROFILER={g}"]
        /// becomes ["PATH=x", "_renamed_COR_PROFILER={g}"]. The write happens whenever the list is
        /// non-empty, even if no entry matched.
        /// </summary>
        private static ExtendedOperationResult BackupWindowsServiceEnvironmentValue(RegistryKey windowsServiceRegistryKey)
        {
            var result = new ExtendedOperationResult();

            try
            {
                var environmentVariableList = GetStringValue(windowsServiceRegistryKey, EnvironmentRegistryKeyName);

                if (environmentVariableList != null)
                {
                    if (environmentVariableList.Count > 0)
                    {
                        for (var index = 0; index < environmentVariableList.Count; index++)
                        {
                            if (environmentVariableList[index].StartsWith(GetRegistryValueKeyValueSeparatedIncludingName(CoreProfilerEnvironmentVariableName)))
                            {
                                environmentVariableList[index] = string.Format(DefaultCombineFormatString, DefaultRegistryRenameExtension, environmentVariableList[index]);
                            }
                            else if (environmentVariableList[index].StartsWith(GetRegistryValueKeyValueSeparatedIncludingName(CoreEnableProfileEnvironmentVariableName)))
                            {
                                environmentVariableList[index] = string.Format(DefaultCombineFormatString, DefaultRegistryRenameExtension, environmentVariableList[index]);
                            }
                            else if (environmentVariableList[index].StartsWith(GetRegistryValueKeyValueSeparatedIncludingName(CoreProfilerPathEnvironmentVariableName)))
                            {
                                environmentVariableList[index] = string.Format(DefaultCombineFormatString, DefaultRegistryRenameExtension, environmentVariableList[index]);
                            }
                        }

                        // WriteValue keeps the value kind already stored. A REG_SZ value, read as
                        // a one-element list, is written back as that same kind.
                        WriteValue(windowsServiceRegistryKey, EnvironmentRegistryKeyName, environmentVariableList.ToArray());
                        Logger.LogInformation(LoggingResources.ResourceManager, "WindowsRegistryConfigurationHandling_BackupWindowsServiceEnvironmentValueSucceeded",
                          windowsServiceRegistryKey.Name, EnvironmentRegistryKeyName);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                result.AddError(exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Builds the prefix a multi-string entry must start with. For example, "COR_PROFILER"
        /// becomes "COR_PROFILER=". The '=' keeps names that merely share a prefix from matching,
        /// such as COR_PROFILER_PATH when looking for COR_PROFILER.
        /// </summary>
        private static string GetRegistryValueKeyValueSeparatedIncludingName(string valueName)
        {
            return string.Format(DefaultCombineFormatString, valueName, RegistryValueMultiStringKeyValueDevider);
        }

        /// <summary>
        /// Reads the existing kind before writing, so the value keeps its original registry type.
        /// GetValueKind requires the value to exist already, which holds for callers that have just
        /// read a non-empty list from it.
        /// </summary>
        private static void WriteValue(RegistryKey registryKey, string valueName, string[] valueContent)
        {
            var valueKind = registryKey.GetValueKind(valueName);
            registryKey.SetValue(valueName, valueContent, valueKind);
        }

        /// <summary>
        /// Removes everything up to and including the first backslash. For example,
        /// "HKEY_USERS\S-1-5-21\Environment" becomes "S-1-5-21\Environment". A name without a
        /// backslash gives IndexOf -1, so nothing is removed. Null yields an empty string.
        /// </summary>
        private static string RemoveHKeyPrefix(string registryKey)
        {
            return registryKey != null ? registryKey.Remove(0, registryKey.IndexOf('\\') + 1) : string.Empty;
        }

        /// <summary>
        /// Groups services under one profiler ID, creating the ProfilerInformation on first sight
        /// and adding to it afterwards. RegistryKey.ToString returns the key's full name, which
        /// Disable3rdPartyProfile5Settings later strips back to a relative path. The returned
        /// result wraps a message naming the service and profiler ID.
        /// </summary>
        private ExtendedOperationResult ProcessFound3rdProfiler(string windowsServiceName, RegistryKey windowsServiceRegistryKey, string coreProfilerGuidOrProgId)
        {
            if (string.IsNullOrEmpty(coreProfilerGuidOrProgId))
            {
                coreProfilerGuidOrProgId = P.Resources.EmptyRegistryValueDefined;
            }

            var displayName = windowsServiceRegistryKey.GetValue("DisplayName") as string;
            var modifiedWindowsService = new ModifiedWindowsService(windowsServiceName, windowsServiceRegistryKey.ToString(), displayName);
            ProfilerInformation profilerInformation;
            if (profileIdToProfilerInformationDictionary.TryGetValue(coreProfilerGuidOrProgId, out profilerInformation))
            {
                profilerInformation.AddModifiedWindowsService(modifiedWindowsService);
            }
            else
            {
                profilerInformation = new ProfilerInformation(coreProfilerGuidOrProgId, modifiedWindowsService);
                profileIdToProfilerInformationDictionary.Add(coreProfilerGuidOrProgId, profilerInformation);
            }

            return
              new ExtendedOperationResult(string.Format(Resources.WindowsRegistryConfigurationHandling_IsAnyWindowsServiceEnvironmentsOverwrittenWith3rdPartyProfilerError,
                modifiedWindowsService.DisplayName, modifiedWindowsService.Name,
                CoreProfilerEnvironmentVariableName,
                profilerInformation.ProfilerGuidOrProgId));
        }

        /// <summary>
        /// Records a machine-level registry key name under the profiler ID, adding to an existing
        /// entry or creating a new one. The ID must not be null, because it becomes a Dictionary
        /// key. Both callers pass a non-empty value or the placeholder.
        /// </summary>
        private void RegisteryDetected3rdPartyProfileIssue(string coreProfilerGuidOrProgId, RegistryKey registryKey)
        {
            ProfilerInformation profilerInformation;
            if (profileIdToProfilerInformationDictionary.TryGetValue(coreProfilerGuidOrProgId, out profilerInformation))
            {
                profilerInformation.AddCoreProfileEnvironmentRegistryKey(registryKey.Name);
            }
            else
            {
                profilerInformation = new ProfilerInformation(coreProfilerGuidOrProgId, registryKey.Name);
                profileIdToProfilerInformationDictionary.Add(coreProfilerGuidOrProgId, profilerInformation);
            }
        }

        #region CentralConfigTool
        /// <summary>
        /// Builds "&lt;InstallationDir&gt;Machine Agent\Configuration\application.config".
        /// </summary>
        internal static string GetMachineAgentConfigurationPath()
		{
			return Path.Combine(Path.Combine(GetInstallationDir(), @"Machine Agent\Configuration"), "application.config");
		}

        /// <summary>
        /// Returns true when no ConfigUpgradeStatus has been stored or the stored status is Failed.
        /// Any other stored status means no upgrade is needed. The stored value is unboxed as int,
        /// matching how SetConfigUpgradeStatus writes it.
        /// </summary>
        public static bool NeedConfigUpgrade()
        {
            object status = null;
            using (var windowsKey = Registry.LocalMachine.OpenSubKey(DotNetAgentRegistryKey))
            {
                status = windowsKey.GetValue("ConfigUpgradeStatus");
            }

            if (status == null)
                return true;

            if ((int)status == (int)ConfigUpgradeStatus.Failed)
                return true;

            return false;
        }

        /// <summary>
        /// Writes the enum's integer value. SetValue with an int stores a DWORD, which
        /// NeedConfigUpgrade and CheckConfigUpgradeStatus read back as int.
        /// </summary>
        public static void SetConfigUpgradeStatus(ConfigUpgradeStatus status)
        {
            using (var windowsKey = Registry.LocalMachine.OpenSubKey(DotNetAgentRegistryKey, true))
            {
                windowsKey.SetValue("ConfigUpgradeStatus", (int)status);
            }
        }

        /// <summary>
        /// Returns false when no status has been stored. Otherwise it compares the stored integer
        /// with the given status.
        /// </summary>
        public static bool CheckConfigUpgradeStatus(ConfigUpgradeStatus status)
        {
            object storedStatus = null;
            using (var windowsKey = Registry.LocalMachine.OpenSubKey(DotNetAgentRegistryKey))
            {
                storedStatus = windowsKey.GetValue("ConfigUpgradeStatus");
            }

            if (storedStatus == null)
                return false;

            return ((int)storedStatus == (int)status);
        }
        #endregion
    }

}
