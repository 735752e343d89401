/*
 * Reads facts about the local IIS installation from the InetStp registry key, and about the
 * current web site and request from ASP.NET, all through static properties. Nothing is cached, so
 * each read queries the registry or hosting environment again, and every failure is swallowed into
 * a default.
 */
using System;
using System.Web;
using System.Web.Hosting;
using Microsoft.Win32;

namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// Details of the local IIS installation, read from the registry, and of the hosting web site,
    /// read from ASP.NET. Every property returns null, 0 or false instead of throwing when the value
    /// cannot be read.
    /// </summary>
    public class IisInformation
    {
        /// <summary>
        /// Path under HKEY_LOCAL_MACHINE that holds the version values.
        /// </summary>
        private const string InetStpKey = @"SOFTWARE\Microsoft\InetStp";

        public static bool IsIisInstalled
        {
            // A missing key or a non-integer MajorVersion reads as 0, which counts as not
            // installed.
            get { return IisVersionMajor > 0; }
        }

        public static int IisVersionMajor
        {
            get { return ReadInetStpValue("MajorVersion"); }
        }

        public static int IisVersionMinor
        {
            get { return ReadInetStpValue("MinorVersion"); }
        }

        /// <summary>
        /// "major.minor" of the installed IIS, or null when IIS is not installed.
        /// </summary>
        public static string IisVersionString
        {
            // Example: MajorVersion 10 and MinorVersion 0 give "10.0"; the registry is read up to
            // three times per call.
            get { return IsIisInstalled ? IisVersionMajor + "." + IisVersionMinor : null; }
        }

        public static bool IsHostedEnvironment
        {
            get
            {
                try
                {
                    return HostingEnvironment.IsHosted;
                }
                catch (Exception) { }
                return false;
            }
        }

        private static int ReadInetStpValue(string name)
        {
            try
            {
                // Opened read-only; an absent key gives null, which the null-conditional below
                // turns into 0.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InetStpKey, false))
                {
                    object value = key?.GetValue(name);
                    // Only values stored as a 32-bit integer count; any other type yields 0.
                    return value is int ? (int)value : 0;
                }
            }
            catch (Exception) { }
            return 0;
        }

        public static string SiteName
        {
            get
            {
                try
                {
                    // Read from the hosting environment, so unlike PortNumber it needs no current
                    // request.
                    return HostingEnvironment.SiteName;
                }
                catch (Exception) { }
                return null;
            }
        }

        public static string PortNumber
        {
            get
            {
                try
                {
                    // Outside a request HttpContext.Current is null, so the dereference throws and
                    // the catch returns null.
                    return HttpContext.Current.Request.ServerVariables["SERVER_PORT"];
                }
                catch (Exception) { }
                return null;
            }
        }

        public static string HostingEnvironmentApplicationId
        {
            get
            {
                try
                {
                    return HostingEnvironment.ApplicationID;
                }
                catch (Exception) { }
                return null;
            }
        }

        public static string HostingEnvironmentApplicationPhysicalPath
        {
            get
            {
                try
                {
                    return HostingEnvironment.ApplicationPhysicalPath;
                }
                catch (Exception) { }
                return null;
            }
        }

        public static string HostingEnvironmentApplicationVirtualPath
        {
            get
            {
                try
                {
                    return HostingEnvironment.ApplicationVirtualPath;
                }
                catch (Exception) { }
                return null;
            }
        }

        public static string IisApplicationName
        {
            get
            {
                try
                {
                    // Like PortNumber, this needs a current HTTP request and gives null without
                    // one.
                    return HttpContext.Current.Request.ApplicationPath;
                }
                catch (Exception) { }
                return null;
            }
        }
    }
}
