/*
 * Holds the two Service Fabric remoting assembly names: the one in
 * ServiceRemotingAssemblyNameBefore25 and the separate Remoting assembly.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal static class ServiceFabricConstants
    {
        public const string ServiceRemotingAssemblyNameBefore25 = "Microsoft.ServiceFabric.Services";
        public const string ServiceRemotingAssemblyName = "Microsoft.ServiceFabric.Services.Remoting";
    }
}
