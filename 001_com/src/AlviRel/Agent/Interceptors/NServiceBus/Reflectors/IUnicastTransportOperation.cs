/*
 * Adds the destination string to the common transport operation view for unicast NServiceBus
 * operations. Two targets match the type's name in the Transports namespace before 7.0.0 and in
 * the Transport namespace from 6.0.0 on.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.Transports.UnicastTransportOperation, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0",
        MaximumNotSupportedVersion                   = "7.0.0")]
    [RuntimeTarget(
        "NServiceBus.Transport.UnicastTransportOperation, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0")]
    [NugetPackage("NServiceBus", Versions = "[6.0.0-beta0001,)")]
    public interface IUnicastTransportOperation : IOutgoingTransportOperation
    {
        string Destination { get; }
    }
}
