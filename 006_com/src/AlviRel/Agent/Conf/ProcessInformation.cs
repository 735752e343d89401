/*
 * Reads the name and main-module path of a process by id, and reports the account the current
 * process runs as, using the environment user on non-Windows and the process token on Windows.
 */
using System;
using System.Security.Principal;
using AlviRel.Common.Utilities;
using AlviRel.Log;

namespace AlviRel.Agent.Conf
{
    public class ProcessInformation
    {
        public virtual string GetProcessName(int procId)
        {
            return System.Diagnostics.Process.GetProcessById(procId).ProcessName;
        }
        
        public virtual string GetProcessFileName(int procId)
        {
            // Modules[0] is taken as the main executable; GetProcessById throws when no running
            // process has that id.
            return System.Diagnostics.Process.GetProcessById(procId).Modules[0].FileName;
        }
        
        public static string GetCurrentProcessIdentity()
        {
            return !OsPlatformUtils.IsWindows ? GetCurrentProcessIdentityLinux() : GetCurrentProcessIdentityWindows();
        }

        private static string GetCurrentProcessIdentityLinux()
        {
            return Environment.UserDomainName + @"\" + Environment.UserName;
        }

        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        private static string GetCurrentProcessIdentityWindows()
        {
            try
            {
                // GetCurrent(true) returns null when the thread is not impersonating, so the
                // process token's name can be read directly.
                if (WindowsIdentity.GetCurrent(true) == null)
                {
                    return WindowsIdentity.GetCurrent().Name;
                }

                // While the thread impersonates, running the delegate under an invalid token
                // handle executes it without impersonation, so the name reported is the process
                // account rather than the impersonated user.
                return WindowsIdentity.RunImpersonated<string>(Microsoft.Win32.SafeHandles.SafeAccessTokenHandle.InvalidHandle, delegate()
                {
                    return WindowsIdentity.GetCurrent().Name;
                });
            }
            catch (Exception ex)
            {
                // Any failure is only logged at debug level, and the caller gets null.
                Log.Debug(ex, "Failed to get Windows Process Identity. Returning null");
            }
            return null;
        }

        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Agent.Conf.ProcessInformation");
    }
}
