using System;

namespace AlviRel.Agent
{
    /// <summary>
    /// Called around each instrumented method; the environment is held weakly so the hook does not
    /// keep it alive.
    /// </summary>
    public interface IMethodUnitTest
    {
        /**
         * Hook for any action that needs to be performed before method is called
         */
        void MethodBegin(WeakReference method_env);

        /**
         * When the instrumented method finishes execution, this will get called
         */
        void MethodEnd(WeakReference method_env);
    }
}
