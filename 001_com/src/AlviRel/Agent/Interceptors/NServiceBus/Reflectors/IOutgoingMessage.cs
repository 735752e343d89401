/*
 * Reads the string header dictionary of an NServiceBus outgoing message. Two runtime targets cover
 * the two type names: Transports.OutgoingMessage before 7.0.0 and Transport.OutgoingMessage from
 * 6.0.0 on, so from 7.0.0 only the second name applies.
 */
using System.Collections.Generic;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.Transports.OutgoingMessage, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0",
        MaximumNotSupportedVersion                   = "7.0.0")]
    [RuntimeTarget(
        "NServiceBus.Transport.OutgoingMessage, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0")]
    [NugetPackage("NServiceBus", Versions = "[6.0.0-beta0001,)")]
    public interface IOutgoingMessage
    {
        Dictionary<string, string> Headers { get; }
    }
}
