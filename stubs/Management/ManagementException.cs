// Stand-in for System.Management.ManagementException: the error WMI answers with (a class, namespace, object
// or query it does not have).
namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
