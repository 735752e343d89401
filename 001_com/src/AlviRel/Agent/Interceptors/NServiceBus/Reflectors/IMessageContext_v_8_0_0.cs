/*
 * Adds ReceiveAddress to the members IMessageContext declares, read from
 * NServiceBus.Transport.MessageContext in versions 8.0.0 and later.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.Transport.MessageContext, NServiceBus.Core",
        MinimumSupportedVersion                      = "8.0.0")]
    [NugetPackage("NServiceBus", Versions = "[8.0.0-beta.2,)")]
    public interface IMessageContext_v_8_0_0 : IMessageContext
    {
        string ReceiveAddress { get; }
    }
}
