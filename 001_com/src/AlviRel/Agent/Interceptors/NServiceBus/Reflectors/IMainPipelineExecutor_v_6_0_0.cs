/*
 * Describes Invoke on NServiceBus's MainPipelineExecutor from 6.0.0 up to but not including 8.0.0,
 * taking an untyped MessageContext and returning a Task; the 8.0.0 shape adds a CancellationToken.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using System.Threading.Tasks;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.MainPipelineExecutor, NServiceBus.Core",
        MinimumSupportedVersion = "6.0.0",
        MaximumNotSupportedVersion = "8.0.0")]
    [NugetPackage("NServiceBus", Versions = "[6.0.0-beta0007,8.0.0-beta.2)")]
    public interface IMainPipelineExecutor_v_6_0_0
    {
        Task Invoke([RuntimeType("NServiceBus.Transport.MessageContext, NServiceBus.Core")] object messageContext);
    }
}
