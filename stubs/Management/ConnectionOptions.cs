// Stand-in for System.Management.ConnectionOptions, the security settings of a WMI connection. WMI uses
// them for remote connections only; the stand-in answers for this machine alone.
namespace System.Management
{
    public class ConnectionOptions
    {
        public AuthenticationLevel Authentication { get; set; }

        public bool EnablePrivileges { get; set; }

        public ImpersonationLevel Impersonation { get; set; }
    }
}
