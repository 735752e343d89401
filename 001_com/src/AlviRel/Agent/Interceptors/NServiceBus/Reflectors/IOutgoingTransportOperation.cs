/*
 * Common view of multicast and unicast NServiceBus transport operations, both included as targets,
 * that exposes each operation's message through an IOutgoingMessage reflector.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTargetInclude(typeof(IMulticastTransportOperation))]
    [RuntimeTargetInclude(typeof(IUnicastTransportOperation))]
    public interface IOutgoingTransportOperation
    {
        Reflector<object, IOutgoingMessage> Message { get; }
    }
}
