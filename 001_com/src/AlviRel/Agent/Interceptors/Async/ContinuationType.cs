/*
 * Kinds of continuation, with None first so that the default value 0 means none.
 */
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;

namespace AlviRel.Agent.Interceptors.Async
{
    public enum ContinuationType
    {
        None,
        Callback,
        Await,
        CallOperation,
        Task
    }
}
