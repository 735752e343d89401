/*
 * Describes WriteMessage on NServiceBus's LearningTransportDispatcher from 6.0.0 up to but not
 * including 8.0.0, taking a destination, an outgoing transport operation and a transport
 * transaction. The package bound 8.0.0-beta.2 is exactly where
 * ILearningTransportDispatcher_v_8_0_0 begins, so every version is covered by one of the two.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using System.Threading.Tasks;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.LearningTransportDispatcher, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0",
        MaximumNotSupportedVersion                   = "8.0.0")]
    [NugetPackage("NServiceBus", Versions = "[6.3.0,8.0.0-beta.2)")]
    public interface ILearningTransportDispatcher_v_6_0_0
    {
        Task WriteMessage(string destination,
           [RuntimeType("NServiceBus.Transport.IOutgoingTransportOperation, NServiceBus.Core")]
            object transportOperation,
            [RuntimeType("NServiceBus.Transport.TransportTransaction, NServiceBus.Core")]
            object transaction);
    }
}
