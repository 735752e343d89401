/*
 * Declares the interception contract: MethodBegin returns an opaque state object and MethodEnd
 * takes one with the same execution environment, so an implementation can carry data from begin to
 * end; singleton interceptors also expose a fixed SingletonInterceptorId.
 */
using System.Collections.Concurrent;
using AlviRel.Agent;

namespace AlviRel.Agent
{
    public interface IInterceptor
    {
        object MethodBegin(MethodExecutionEnv env);
        void MethodEnd(object state, MethodExecutionEnv env);

        /// <summary>
        /// Used to assist the debugging process
        /// </summary>
        /// <returns>
        /// The name of the interceptor
        /// </returns>
        string getName();
    }

    public interface ISingletonInterceptor : IInterceptor
    {
        SingletonInterceptorId Id { get; }
    }

    public enum SingletonInterceptorId
    {
        NoOp = 0,
        AwaiterOnCompleted = 1,
        YieldAwaitableOnCompleted = 2,
        MoveNextRunner = 3,
        AsyncStateMachineBoxMoveNext = 4,
        DotNetCustomExitPoint = 5,
        DotNetPocoDataGatherer = 6,
    }

}
