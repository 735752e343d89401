using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    /// <summary>
    /// The message context before 8.0.0, which has no ReceiveAddress; the receive address is read
    /// from the headers instead.
    /// </summary>
    [RuntimeTarget(
        "NServiceBus.Transport.MessageContext, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0",
        MaximumNotSupportedVersion                   = "8.0.0")]
    [NugetPackage("NServiceBus", Versions = "[6.0.0-beta0001,8.0.0-beta.2)")]
    public interface IMessageContext_v_6_0_0 : IMessageContext
    {
    }
}
