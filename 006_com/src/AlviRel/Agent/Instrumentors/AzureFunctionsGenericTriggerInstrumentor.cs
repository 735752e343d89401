using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AzureFunctionsGenericTriggerInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "AzureFunctions Generic Trigger";

        public AzureFunctionsGenericTriggerInstrumentor()
        {
            // Both matches give the same interceptor name, so the agent handles each host
            // package's signature in the same way.
            Instrumentation = CreateDefaultInstrumentationInstance(false);
            /*
             * class declaration - there are two declarations of the same ExecuteWithWatchersAsync methods
             * because there is currently no exit point for azure function like there is for asp.net backend,
             * so agent uses these entry points into the host to identify when the azure function has completed.
             * One declaration is for the "Destination" nuget used by the azure function and the other is for
             * azurefunctions.extensions nuget, so we need to identify each method signature return type is Task
             */
            Instrumentation.AddClassToInstrument("Microsoft.Azure.WebJobs.Host.Executors.FunctionExecutor",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task ExecuteWithWatchersAsync(Microsoft.Azure.WebJobs.Host.Executors.IFunctionInstance,Microsoft.Azure.WebJobs.Host.Executors.FunctionExecutor+ParameterHelper,Microsoft.Azure.WebJobs.Host.TraceWriter,System.Threading.CancellationTokenSource)",
                    /* indicates the methodtype */                                 InterceptorName, -1));
            // This overload takes IFunctionInstanceEx and an ILogger instead of IFunctionInstance
            // and a TraceWriter; a full signature match only binds when every parameter type
            // agrees.
            Instrumentation.AddClassToInstrument("Microsoft.Azure.WebJobs.Host.Executors.FunctionExecutor",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task ExecuteWithWatchersAsync(Microsoft.Azure.WebJobs.Host.Executors.IFunctionInstanceEx,Microsoft.Azure.WebJobs.Host.Executors.FunctionExecutor+ParameterHelper,Microsoft.Extensions.Logging.ILogger,System.Threading.CancellationTokenSource)",
                    /* indicates the methodtype */                                 InterceptorName, -1));
        }
    }
}
