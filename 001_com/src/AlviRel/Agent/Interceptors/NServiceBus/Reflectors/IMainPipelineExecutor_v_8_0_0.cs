/*
 * Describes Invoke on NServiceBus's MainPipelineExecutor from 8.0.0 on, taking an untyped
 * MessageContext plus a CancellationToken; its package range begins at 8.0.0-beta.2, where the 6.x
 * range ends.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using System.Threading;
using System.Threading.Tasks;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.MainPipelineExecutor, NServiceBus.Core",
        MinimumSupportedVersion                      = "8.0.0")]
    [NugetPackage("NServiceBus", Versions = "[8.0.0-beta.2,)")]
    public interface IMainPipelineExecutor_v_8_0_0
    {
        Task Invoke(
            [RuntimeType("NServiceBus.Transport.MessageContext, NServiceBus.Core")]
            object messageContext,
            CancellationToken cancellationToken);
    }
}
