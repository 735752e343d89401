// Stand-in for System.Management.AuthenticationLevel, the COM authentication level of a WMI connection.
namespace System.Management
{
    public enum AuthenticationLevel
    {
        PacketPrivacy = 6
    }
}
