using System;

namespace AlviRel.Agent
{
    // Used by interceptors to invoke on the task End point 
    internal interface ITaskEndInterceptor
    {
        /// <summary>
        /// Receives the interceptor's state together with the completed task.
        /// </summary>
        void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task);
    }
}
