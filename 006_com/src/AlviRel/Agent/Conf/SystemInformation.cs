/*
 * Gathers facts about the host, runtime, process and hosting environment, mostly from environment
 * variables, Environment and AppDomain, for reporting and for choosing behavior. OsName, the
 * native command line, the app pool name and the processor count are computed on first read and
 * cached in static fields at the end of the class, while the CPU architecture uses a Lazy.
 * AppPoolName is the most involved path: on Windows it tries APP_POOL_ID, then the -ap argument in
 * the native command line, and after an exception the managed command line. Azure and Service
 * Fabric members mostly just read their platform's environment variables.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Runtime.InteropServices;
using AlviRel.Common.Utilities;
using AlviRel.Log;

namespace AlviRel.Agent.Conf
{
    public class SystemInformation
    {
        public const int DefaultAppDomainId = 1;
        
        /// <summary>
        /// Unsupported also covers an unset PROCESSOR_ARCHITECTURE and any value other than exactly
        /// "x86" or "AMD64".
        /// </summary>
        public enum Processor
        {
            Unsupported = 0,
            X86 = 1,
            X64 = 2
        }
        
        public static string MachineId
        {
            get { return Environment.MachineName; }
        }
        
        public static string ClrArchitecture
        {
            // Null where the variable is not set.
            get { return Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE"); }
        }
        
        public static Processor CurrentProcessCpuArchitecture
        {
            get
            {
                return CurrentProcessCpuArchitectureLazy.Value;
            }
        }

        public static int ClrVersionMajor
        {
            get { return Environment.Version.Major; }
        }

        public static int ClrVersionMinor
        {
            get { return Environment.Version.Minor; }
        }
        
        public static bool IsCoreClr
        {
            // The core library is named mscorlib only on .NET Framework, so any other name is
            // treated as Core CLR.
            get { return typeof(object).Assembly.GetName().Name != "mscorlib"; }
        }
        

        public static bool IsFramework2()
        {
            return Environment.Version.Major == 2;
        }

        public static bool IsFramework4OrGreater()
        {
            return Environment.Version.Major >= 4;
        }
        
        public static bool IsFramework45OrGreater()
        {
            // Requires major version 4 or more and build 30319 or more; e.g. 4.0.30319.42000
            // passes, while a version whose build is below 30319 does not.
            return Environment.Version.Major >= 4 && Environment.Version.Build >= 30319;
        }

        public static int AppDomainId
        {
            get { return AppDomain.CurrentDomain.Id; }
        }

        public static string AppDomainName
        {
            get { return AppDomain.CurrentDomain.FriendlyName; }
        }

        public static string AppDomainConfigFile
        {
            get { return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile; }
        }

        public static string OsInfo
        {
            // Pipe-separated key=value pairs, e.g.
            // "os.name=<OsName>|os.arch=AMD64|os.version=<version string>"; os.arch is empty when
            // neither architecture variable is set.
            get { return "os.name=" 
                         + OsName + "|os.arch=" + OsArchitecture + "|os.version=" 
                         + Environment.OSVersion.VersionString; }
        }

        public static string OsName
        {
            get
            {
                // Cached after the first non-empty result; an empty result is recomputed on the
                // next read.
                if (string.IsNullOrEmpty(_osName))
                {
                    _osName = Environment.OSVersion.ToString();
                }
                return _osName;
            }
        }
        
        private static string OsArchitecture
        {
            get
            {
                var processorArch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                // For 32-bit processes on 64-bit Windows OSes this will be set to the 64-bit architecture instead
                var processorArchWow = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");

                // The WOW64 variable wins when it has a value, so os.arch reflects the operating
                // system rather than the bitness of this process.
                if (!string.IsNullOrEmpty(processorArchWow)) return processorArchWow;
                return processorArch;
            }
        }
        
        public static string AppServerName
        {
            get {
                // The platform is checked first, so IisInformation is consulted only on Windows;
                // e.g. IIS major version 10 gives "IIS 10".
                return OsPlatformUtils.IsWindows && IisInformation.IsIisInstalled
                    ? "IIS " + IisInformation.IisVersionMajor
                    : "Not IIS";
            }
        }

        /// <summary>
        /// Returns a pointer to the process's own command-line string, which is copied into a
        /// managed string and not freed here.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetCommandLine();

        private static string NativeCommandLine
        {
            get
            {
                // Cached after the first read; reached only through AppPoolName, which has already
                // checked for Windows.
                if (_nativeCommandLine != null)
                {
                    return _nativeCommandLine;
                }
                _nativeCommandLine = Marshal.PtrToStringAuto(GetCommandLine());
                return _nativeCommandLine;
            }
        }
        
        private static readonly LazyLogger Log = new LazyLogger("SystemInformation");
        
        // App Pool Name determination
        public static string AppPoolName
        {
            get
            {
                // Non-Windows returns empty without touching the cache, so the kernel32 call is
                // never made there.
                if (!OsPlatformUtils.IsWindows)
                {
                    return string.Empty;
                }
                
                // Only a non-null name is cached; when every source yields null, each read repeats
                // the lookup and logs again.
                if (_appPoolName != null)
                {
                    return _appPoolName;
                }

                // 1. Trying get environment variable APP_POOL_ID
                _appPoolName = Environment.GetEnvironmentVariable("APP_POOL_ID");

                try
                {
                    // 2. Trying get app pool name from native command line exposed by Kernel32.GetCommandLine
                    if (_appPoolName == null)
                    {
                        Log.Debug($"Environment variable 'APP_POOL_ID' is not set. Trying to extract App Pool ID from command line: {NativeCommandLine}");
                        // Reading NativeCommandLine inside the try means a failing native call,
                        // even from the log line above, lands in the catch and falls back to the
                        // managed command line.
                        _appPoolName = AppPoolNameFromCommandline(NativeCommandLine);
                    }
                }
                catch (Exception ex)
                {
                    // 3. In case exception check if app pool name exist in managed command line: Environment.CommandLine
                    Log.Debug(ex, $"Failed to extract App Pool ID from native command line. " +
                                  $"Trying to extract App Pool ID from managed command line: {Environment.CommandLine}");
                    _appPoolName = AppPoolNameFromCommandline(Environment.CommandLine);
                }
                
                // For traceability.
                Log.Info($"The app pool ID is {_appPoolName}");
                return _appPoolName;
            }
        }

        private static string AppPoolNameFromCommandline(string commandLine)
        {
            // Matches -ap or /ap, whitespace, then a double-quoted value, capturing the shortest
            // text up to the next quote. Example: w3wp.exe -ap "MyPool" -v "v4.0" yields MyPool,
            // while an unquoted -ap MyPool does not match.
            var apIdMatch = Regex.Match(commandLine, @"[-/]ap\s+""(.+?)""");
            
            if (!apIdMatch.Success) // if don't match returning null
                return null;

            return apIdMatch.Groups[1].Value;
        }

        public static int NumOfLogicalProcessors
        {
            get
            {
                // Cached after the first read, including the fallback value.
                if (_numOfLogicalProcessors.HasValue)
                {
                    return _numOfLogicalProcessors.Value;
                }
                try
                {
                    var logicalProcessors = Environment.ProcessorCount;
                    // Values below 1 and exceptions both give 1, so the result is always at least
                    // 1.
                    if (logicalProcessors < 1)
                    {
                        Log.Debug($"Environment.ProcessorCount unexpectedly returned a value less than 0 of: {logicalProcessors}");
                        _numOfLogicalProcessors = 1;
                    }
                    else
                    {
                        _numOfLogicalProcessors = logicalProcessors;
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, "Exception when obtaining Environment.ProcessorCount");
                    _numOfLogicalProcessors = 1;
                }
                return _numOfLogicalProcessors.Value;
            }
        }

        public static bool IsAzureWebApp()
        {
            return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WEBSITE_INSTANCE_ID"));
        }

        public static bool IsAzureWebJob()
        {
            // Requires the web app marker as well, so WEBJOBS_NAME alone is not enough.
            return IsAzureWebApp() && !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WEBJOBS_NAME"));
        }
        
        public static bool IsServiceFabricHostedApp()
        {
            return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("Fabric_ApplicationName"));
        }

        public static bool ShouldSendCpuCountInformation()
        {
            // True on any Azure web app; otherwise only when ALVIREL_REPORT_CPU_COUNT parses as
            // true, and bool.TryParse ignores case, so "True" counts while "1" or "yes" do not.
            return IsAzureWebApp() || (bool.TryParse(Environment.GetEnvironmentVariable("ALVIREL_REPORT_CPU_COUNT"), out var result) && result);
        }

        public static string ServiceFabricAppNameWithoutPrefix
        {
            get
            {
                var name = Environment.GetEnvironmentVariable("Fabric_ApplicationName");
                // Strips the "fabric:/" prefix, e.g. "fabric:/Orders" gives "Orders"; other values
                // come back unchanged and null stays null.
                return name?.StartsWith("fabric:/") == true ? name.Substring("fabric:/".Length): name;
            }
        }

        public static string AzureVirtualApplicationPath
        {
            get
            {
                // ASPNETCORE_APPL_PATH wins; the IIS hosting path is used only on Windows when
                // that variable is unset.
                string path = Environment.GetEnvironmentVariable("ASPNETCORE_APPL_PATH")
                              ?? (OsPlatformUtils.IsWindows ? IisInformation.HostingEnvironmentApplicationVirtualPath : null);
                // A missing or root path maps to empty and anything else is lowercased, e.g.
                // "/Shop" gives "/shop".
                return path == null || path == "/" ? string.Empty : path.ToLower();
            }
        }

        public static string AzureWebSiteName
        {
            get { return Environment.GetEnvironmentVariable("WEBSITE_SITE_NAME"); }
        }

        public static string AzureWebSiteHostName
        {
            // Keeps the first dot-separated label, e.g. "site1.example.net" gives "site1"; null
            // when the variable is unset.
            get { return Environment.GetEnvironmentVariable("WEBSITE_HOSTNAME")?.Split('.')[0]; }
        }

        public static string AzureWebJobName
        {
            get { return Environment.GetEnvironmentVariable("WEBJOBS_NAME"); }
        }

        public static string ServiceFabricFullCodePackageName
        {
            get
            {
                // Null parts concatenate as empty strings, so with both variables unset the result
                // is "." and never null; e.g. "Pkg" and "Code" give "Pkg.Code".
                return Environment.GetEnvironmentVariable("Fabric_ServicePackageName") + "." + Environment.GetEnvironmentVariable("Fabric_CodePackageName");
            }
        }

        public static string ServiceFabricNodeName
        {
            get { return Environment.GetEnvironmentVariable("Fabric_NodeName"); }
        }

        /// <summary>
        /// PublicationOnly lets racing threads each run the factory, keeping the first value
        /// published; the factory only reads an environment variable, so extra runs just repeat
        /// that read.
        /// </summary>
        private static readonly Lazy<Processor> CurrentProcessCpuArchitectureLazy = new Lazy<Processor>(
            () =>
            {
                var processorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                // Reads the process's own variable, so a 32-bit process on 64-bit Windows maps to
                // X86 here, unlike OsArchitecture; the match is case-sensitive, and values such as
                // "ARM64" fall to Unsupported.
                switch (processorArchitecture)
                {
                    case "x86":
                        return Processor.X86;
                    case "AMD64":
                        return Processor.X64;
                    default:
                        return Processor.Unsupported;
                }
            },
            LazyThreadSafetyMode.PublicationOnly);

        private static string _osName;
        private static string _nativeCommandLine;
        private static string _appPoolName;
        /// <summary>
        /// Null until NumOfLogicalProcessors first runs, and at least 1 after that.
        /// </summary>
        private static int? _numOfLogicalProcessors;
    }
}
