
/*
 * Async-end exit interceptor for Microsoft ServiceBus. It defines only its name and uses the
 * intercepted call's first argument as the correlation object; everything else is inherited.
 */
namespace AlviRel.Agent.Interceptors.Async;

internal class MicrosoftServiceBusExitAsyncEndInterceptor : AExitPointInterceptorAsyncEnd
{
    public const string Name = "Microsoft ServiceBus Exit Async End";

    private static readonly Log.LazyLogger Log = new("com.alvirel.tm." + nameof(MicrosoftServiceBusExitAsyncEndInterceptor));

    public override string getName() => Name;

    protected internal override object? GetCorrelationObject(MethodExecutionEnv env) => env.ParameterValues[0];
}
