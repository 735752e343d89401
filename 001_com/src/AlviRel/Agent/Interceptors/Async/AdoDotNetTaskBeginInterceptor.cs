/*
 * Marks a Task-returning ADO.NET call as already complete when its returned task is finished.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class AdoDotNetTaskBeginInterceptor : AAdoDotNetAsyncBeginInterceptor
    {
        public const string Name = "ADO.NET Task Begin";

        public override string getName()
            => Name;

        public override int getInterceptorId()
            => FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AdoDotNetTaskBeginInterceptor);

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
            => returnValue != null && TaskReflector.getInstance().IsCompleted(returnValue);
    }
}
