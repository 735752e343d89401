// Stand-in for System.ServiceProcess.ServiceControllerStatus: the states the configuration tool reads,
// with the service control manager's numbers.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4,
    }
}
