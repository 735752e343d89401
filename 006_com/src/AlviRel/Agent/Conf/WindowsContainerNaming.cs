using System.Management;
using Microsoft.Win32;

namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// Both methods return null, so GetHostId always falls back to the machine id.
    /// </summary>
    class WindowsContainerNaming : IContainerNaming
    {
        public string GetContainerId()
        {
            // Not yet supported in this version of the agent
            return null;
        }

        public string GetShortContainerId()
        {
            // Not yet supported in this version of the agent
            return null;
        }
    }
}
