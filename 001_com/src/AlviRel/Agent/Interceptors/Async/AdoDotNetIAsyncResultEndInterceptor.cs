/*
 * Correlates an ADO.NET end call with its begin through the first parameter, the IAsyncResult
 * passed to the end method.
 */
namespace AlviRel.Agent.Interceptors.Async
{
    internal class AdoDotNetIAsyncResultEndInterceptor : AExitPointInterceptorAsyncEnd
    {
        public const string Name = "ADO.NET IAsyncResult End";

        public override string getName()
            => Name;

        protected internal override object GetCorrelationObject(MethodExecutionEnv env) => env.ParameterValues[0];
    }
}
