/*
 * Builds a readable version summary for the running assembly from the file version data on disk
 * plus the assembly's own version. Each helper catches any exception: a failed file read switches
 * the whole result to a fixed failure text, while a failed assembly-version read only puts the
 * Unknown resource text into the summary.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace AlviRel.Infrastructure.Common
{
    public static class AssemblyExtensions
    {
        public static string GetVersionDetailsForExecutable()
        {
            var fileVersionInfo = GetFileVersionInfo();
            string result;
            if (fileVersionInfo == null)
            {
                result = Properties.Resources.AssemblyExtensions_GetVersionDetailsForExecutableFailed;
            }
            else
            {
                // Five arguments go in this order: product name, file name, product version, file
                // version, assembly version. A placeholder above index 4 in the resource would
                // throw FormatException.
                result = string.Format(Properties.Resources.AssemblyExtensions_GetVersionDetailsForExecutableText,
                                        fileVersionInfo.ProductName,
                                        fileVersionInfo.FileName,
                                        fileVersionInfo.ProductVersion,
                                        fileVersionInfo.FileVersion,
                                        GetAssemblyVersion());
            }
            return result;
        }

        private static FileVersionInfo GetFileVersionInfo()
        {
            try
            {
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            }
            catch (Exception)
            {
                // Null is the signal GetVersionDetailsForExecutable checks to choose the failure
                // text.
                return null;
            }
        }

        private static string GetAssemblyVersion()
        {
            try
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception)
            {
                return Properties.Resources.Unknown;
            }
        }
    }
}
