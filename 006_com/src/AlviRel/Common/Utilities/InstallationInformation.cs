using System;
using System.Threading;
using Microsoft.Win32;

namespace AlviRel.Common.Utilities
{
    internal class InstallationInformation
    {
        private static string _InstallationPath;
        private static string _AssemblyRoot;

        public static string AssemblyRoot
        {
            get
            {
                // Explicit lazy init, due to possibility of circular references when inlining in static constructor
                return LazyInitializer.EnsureInitialized(ref _AssemblyRoot, () => typeof(InstallationInformation).Assembly.Location);
            }
            set
            {
                _AssemblyRoot = value;
            }
        }

        public static string InstallationPath
        {
            get
            {
                // Explicit lazy init, due to possibility of circular references when inlining in static constructor
                return LazyInitializer.EnsureInitialized(ref _InstallationPath, GetInstallationInformation);
            }
            set
            {
                _InstallationPath = value;
            }
        }

        private static string GetInstallationInformation()
        {
            // A non-Windows host yields an empty path, the same as an xcopy deployment.
            if (!OsPlatformUtils.IsWindows)
                return string.Empty;

            using (var regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\AlviRel\\dotNet Agent"))
            {
                // If the registry key not present assume the xcopy deployment
                if (regKey != null)
                {
                    var installDir = regKey.GetValue("InstallationDir") as string;
                    if (!String.IsNullOrEmpty(installDir))
                    {
                        // The trailing backslash lets callers concatenate file names directly.
                        return installDir.EndsWith("\\") ? installDir : installDir + "\\";
                    }
                }
            }
            return String.Empty;
        }
    }
}
