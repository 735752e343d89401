/*
 * Resolves process details by ID through AgentInformation.appInformation: the process name, its
 * executable path and the Windows account it runs under. The identity lookup opens the process
 * token with Win32 calls, reads it through WindowsIdentity and returns null on failure.
 */
namespace AlviRel.Agent.Conf
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Web.Hosting;

    public class ProcessInformation
    {
        [DllImport("advapi32.dll", SetLastError=true)]
        private static extern int OpenProcessToken(IntPtr processtokenhandle, int desiredaccesstoken, out IntPtr tokenhandle);
        [DllImport("kernel32.dll", SetLastError=true)]
        private static extern bool CloseHandle(IntPtr handle);
        public static string GetProcessName(int procId)
        {
            Process process = AgentInformation.appInformation.GetProcessByID(procId) as Process;
            return process.ProcessName;
        }

        public virtual string GetProcessFileName(int procId)
        {
            Process process = AgentInformation.appInformation.GetProcessByID(procId) as Process;
            // Takes the file path of the first entry in the process module list.
            return process.Modules[0].FileName;
        }

        public static string GetProcessIdentity(int procId)
        {
            Process process = AgentInformation.appInformation.GetProcessByID(procId) as Process;
            return GetProcessIdentity(process);
        }

        public static string GetProcessIdentity(Process proc)
        {
            IntPtr zero = IntPtr.Zero;
            string name;
            try
            {
                // Access mask 8 is TOKEN_QUERY, which is enough to read the token's user; a zero
                // result means the call failed.
                if (OpenProcessToken(AgentInformation.appInformation.GetProcessHandle(proc), 8, out zero) == 0)
                {
                    return null;
                }
                name = new WindowsIdentity(zero).Name;
            }
            catch (Exception)
            {
                name = null;
            }
            finally
            {
                // This runs on every path, including the early null return.
                CloseHandle(zero);
            }
            return name;
        }
    }
}
