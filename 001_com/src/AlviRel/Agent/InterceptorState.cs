/*
 * One entry on the interceptor stack: the interceptor, the state its MethodBegin returned, and its
 * position in env's interceptor list.
 */
using AlviRel.Agent.Interceptors;

namespace AlviRel.Agent
{
    public class InterceptorState
    {
        public readonly IInterceptor Interceptor;
        public readonly object State;
        public readonly int InterceptorIndex;

        public InterceptorState(IInterceptor interceptor, object state, int interceptorIndex)
        {
            Interceptor = interceptor;
            State = state;
            InterceptorIndex = interceptorIndex;
        }
    }
}
