/*
 * Marks the ADO.NET begin/end pattern's begin call as already complete when the IAsyncResult it
 * returns reports IsCompleted.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class AdoDotNetIAsyncResultBeginInterceptor : AAdoDotNetAsyncBeginInterceptor
    {
        public const string Name = "ADO.NET IAsyncResult Begin";

        public override string getName()
            => Name;

        public override int getInterceptorId()
            => FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AdoDotNetIAsyncResultBeginInterceptor);

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
            => returnValue is IAsyncResult result && result.IsCompleted;
    }
}
