/*
 * Reads the multicast and unicast operation lists from NServiceBus TransportOperations, as untyped
 * objects that can be viewed through IOutgoingTransportOperation. Like IOutgoingMessage, it has
 * two targets: the Transports namespace before 7.0.0 and the Transport namespace from 6.0.0 on.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using System.Collections.Generic;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.Transports.TransportOperations, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0",
        MaximumNotSupportedVersion                   = "7.0.0")]
    [RuntimeTarget(
        "NServiceBus.Transport.TransportOperations, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0")]
    [NugetPackage("NServiceBus", Versions = "[6.0.0-beta0001,)")]
    public interface ITransportOperations
    {
        IEnumerable<object> MulticastTransportOperations { get; }

        IEnumerable<object> UnicastTransportOperations { get; }
    }
}
