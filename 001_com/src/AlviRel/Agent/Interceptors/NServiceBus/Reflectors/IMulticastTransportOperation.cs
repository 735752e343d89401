using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    /// <summary>
    /// A published message: it has no single destination, only the common Message member.
    /// </summary>
    [RuntimeTarget(
        "NServiceBus.Transports.MulticastTransportOperation, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0",
        MaximumNotSupportedVersion                   = "7.0.0")]
    [RuntimeTarget(
        "NServiceBus.Transport.MulticastTransportOperation, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0")]
    [NugetPackage("NServiceBus", Versions = "[6.0.0-beta0001,)")]
    public interface IMulticastTransportOperation : IOutgoingTransportOperation
    {
    }
}
