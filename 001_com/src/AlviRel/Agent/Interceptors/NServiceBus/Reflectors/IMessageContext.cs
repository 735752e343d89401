/*
 * Exposes a received message's body as an untyped object and its headers as string pairs, and
 * links two version-suffixed types.
 */
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTargetInclude(typeof(IMessageContext_v_8_0_0))]
    [RuntimeTargetInclude(typeof(IMessageContext_v_6_0_0))]
    public interface IMessageContext
    {
        object Body { get; }
        System.Collections.Generic.Dictionary<string, string> Headers { get; }
    }
}
