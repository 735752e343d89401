// Stand-in for the Windows service control manager as System.ServiceProcess.ServiceController offers it
// (Mono's throws NotImplementedException). A service is installed when its registry key
// HKLM\SYSTEM\CurrentControlSet\services\<name> exists; GetServices lists these keys (under their names as
// Mono's registry keeps them, in lower case), and DisplayName is the key's "DisplayName" value (the service name
// when absent). Its state is the key's DWORD value "Status" (a ServiceControllerStatus; Stopped when absent),
// which Start and Stop change. There is no service program to run. Like the real class, a service that is not
// installed throws InvalidOperationException. The coordinator (006) compiles this file, and the configuration
// tool (007) uses it from there.
using System.Threading;
using Microsoft.Win32;

namespace System.ServiceProcess
{
    public class ServiceController
    {
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\services\";
        private const string StatusValue = "Status";
        private const string DisplayNameValue = "DisplayName";
        private readonly string _serviceName;

        public ServiceController(string name)
        {
            _serviceName = name;
        }

        public string ServiceName
        {
            get
            {
                return _serviceName;
            }
        }

        public string DisplayName
        {
            get
            {
                using (RegistryKey key = OpenServiceKey(false))
                {
                    string displayName = key.GetValue(DisplayNameValue) as string;
                    return string.IsNullOrEmpty(displayName) ? _serviceName : displayName;
                }
            }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                using (RegistryKey key = OpenServiceKey(false))
                {
                    return (ServiceControllerStatus)Convert.ToInt32(key.GetValue(StatusValue, (int)ServiceControllerStatus.Stopped));
                }
            }
        }

        public static ServiceController[] GetServices()
        {
            using (RegistryKey services = Registry.LocalMachine.OpenSubKey(ServicesKey.TrimEnd('\\')))
            {
                if (services == null)
                {
                    return new ServiceController[0];
                }
                return Array.ConvertAll(services.GetSubKeyNames(), name => new ServiceController(name));
            }
        }

        public void Start()
        {
            ChangeStatus(ServiceControllerStatus.Stopped, ServiceControllerStatus.Running, "Cannot start service {0}: it is already running.");
        }

        public void Stop()
        {
            ChangeStatus(ServiceControllerStatus.Running, ServiceControllerStatus.Stopped, "Cannot stop service {0}: it has not been started.");
        }

        /// <summary>
        /// Waits, with no timeout, until the service is in the given state.
        /// </summary>
        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            while (Status != desiredStatus)
            {
                Thread.Sleep(250);
            }
        }

        private void ChangeStatus(ServiceControllerStatus from, ServiceControllerStatus to, string refusal)
        {
            using (RegistryKey key = OpenServiceKey(true))
            {
                if (Status != from)
                {
                    throw new InvalidOperationException(string.Format(refusal, _serviceName));
                }
                key.SetValue(StatusValue, (int)to, RegistryValueKind.DWord);
                key.Flush();
            }
        }

        private RegistryKey OpenServiceKey(bool writable)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey + _serviceName, writable);
            if (key == null)
            {
                throw new InvalidOperationException(string.Format("Service {0} was not found on this computer.", _serviceName));
            }
            return key;
        }
    }
}
