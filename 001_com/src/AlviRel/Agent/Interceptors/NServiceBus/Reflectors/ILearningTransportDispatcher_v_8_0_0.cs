/*
 * Describes WriteMessage on NServiceBus's LearningTransportDispatcher from 8.0.0 on, where it
 * takes the same destination, outgoing transport operation and transport transaction as the 6.x
 * shape plus a CancellationToken. The package range opens at 8.0.0-beta.2, where the 6.x range
 * closes.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using System.Threading;
using System.Threading.Tasks;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.LearningTransportDispatcher, NServiceBus.Core",
        MinimumSupportedVersion                      = "8.0.0")]
    [NugetPackage("NServiceBus", Versions = "[8.0.0-beta.2,)")]
    public interface ILearningTransportDispatcher_v_8_0_0
    {
        Task WriteMessage(string destination,
           [RuntimeType("NServiceBus.Transport.IOutgoingTransportOperation, NServiceBus.Core")]
            object transportOperation,
            [RuntimeType("NServiceBus.Transport.TransportTransaction, NServiceBus.Core")]
            object transaction,
        CancellationToken cancellationToken);
    }
}
