// Stand-in for System.Management.ManagementScope, a WMI namespace on a machine (\\server\root\cimv2). The
// stand-in has root\cimv2 only; any other namespace (root\MicrosoftIISV2, which IIS installs) is invalid,
// as on a Windows machine without IIS.
namespace System.Management
{
    public class ManagementScope
    {
        private const string Cimv2 = @"root\cimv2";
        private readonly string _path;

        public ManagementScope(string path)
        {
            _path = path;
        }

        public ManagementScope(string path, ConnectionOptions options) : this(path)
        {
        }

        public void Connect()
        {
            string nameSpace = _path.StartsWith(@"\\", StringComparison.Ordinal) ? _path.Substring(_path.IndexOf('\\', 2) + 1) : _path;
            if (!string.Equals(nameSpace, Cimv2, StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid namespace");
            }
        }
    }
}
