// Stand-in for System.Management.ManagementObject, a WMI instance: one a query found, or one named by its
// path. The only path the callers name is a service's, Win32_Service.Name='<name>', read on first use from
// the service's registry key (LocalMachine.Service).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObject : ManagementBaseObject
    {
        private static readonly Regex ServicePath = new Regex(@"^Win32_Service\.Name=(['""])(.*)\1$", RegexOptions.IgnoreCase);

        internal ManagementObject(Func<IDictionary<string, object>> properties) : base(properties)
        {
        }

        public ManagementObject(string path) : base(() => Bind(path))
        {
        }

        private static IDictionary<string, object> Bind(string path)
        {
            Match match = ServicePath.Match(path);
            if (!match.Success)
            {
                throw new ManagementException("Invalid object path");
            }
            return LocalMachine.Service(match.Groups[2].Value);
        }
    }
}
