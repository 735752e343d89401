/*
 * Singleton interceptor registered under the NoOp id that observes nothing: MethodBegin returns
 * null and MethodEnd ignores its arguments, so a method bound to it runs unrecorded.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;

namespace AlviRel.Agent.Interceptors
{
    class EmptyInterceptor : ISingletonInterceptor
    {
        public static string Name = "NoOp Interceptor";

        public SingletonInterceptorId Id => SingletonInterceptorId.NoOp;

        #region IInterceptor Members

        public string getName()
        {
            return Name;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
        }

        #endregion
    }
}
