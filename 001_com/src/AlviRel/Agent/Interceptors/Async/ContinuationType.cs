using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Common.Diagnostics;

namespace AlviRel.Agent.Interceptors.Async
{
    /// <summary>
    /// None is the default value, meaning no continuation.
    /// </summary>
    public enum ContinuationType
    {
        None,
        Callback,
        Await,
        CallOperation
    }
}
