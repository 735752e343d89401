// Stand-in for System.Management.ImpersonationLevel, the COM impersonation level of a WMI connection.
namespace System.Management
{
    public enum ImpersonationLevel
    {
        Impersonate = 3
    }
}
