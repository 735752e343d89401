/*
 * Reads the agent's installation directory from the local-machine registry once and caches it in a
 * static field, which the setter can replace.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
namespace AlviRel.Common.Utilities
{
    internal class InstallationDirectory
    {
        private static string _Path;
        public static string Path {
            get {
                // The lookup runs only while _Path is null, so an empty result is cached as well;
                // setting null forces a new lookup.
                return LazyInitializer.EnsureInitialized<string>(ref _Path, () => GetInstallationDir());
            }
            set => _Path = value;
        }

        private static string GetInstallationDir()
        {
            if (!OsPlatformUtils.IsWindows) return string.Empty;
            using var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\AlviRel\\dotNet Agent");
            if (key != null) {
                var installationDir = key.GetValue("InstallationDir") as string;

                if (!string.IsNullOrEmpty(installationDir))
                    return installationDir.EndsWith("\\") ? installationDir : installationDir + "\\";
            }
            return string.Empty;
        }
    }
}
