/*
 * Reads the base path of NServiceBus's LearningTransportDispatcher from a member named basePath;
 * the runtime target starts at 6.0.0, while the package range starts at 6.3.0.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    [RuntimeTarget(
        "NServiceBus.LearningTransportDispatcher, NServiceBus.Core",
        MinimumSupportedVersion                      = "6.0.0")]
    [NugetPackage("NServiceBus", Versions = "[6.3.0,)")]
    public interface ILearningTransportDispatcher
    {
        [ReflectionProperty("basePath")]
        string BasePath { get; }
    }
}
