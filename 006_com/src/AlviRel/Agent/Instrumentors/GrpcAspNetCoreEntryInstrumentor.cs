using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class GrpcAspNetCoreEntryInstrumentor : AInstrumentor, INetCoreInstrumentor
    {
        public const string GrpcAspNetCoreEntry = "Grpc AspNetCore Entry";
        /// <summary>
        /// The `3 suffix means exactly three generic parameters; this name has to match the runtime
        /// type name exactly.
        /// </summary>
        public const string InstrumentedClassName = "Grpc.AspNetCore.Server.Internal.CallHandlers.UnaryServerCallHandler`3";

        public GrpcAspNetCoreEntryInstrumentor()
        {
            // No ClassMatchType is passed here, so the default class matching applies.
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* There is overlap in the entry point ... better than using the first 'using' statement and working back is to use the inner most 
             * method invocation prior to the gRPC consumer implementation ... in this case, its UnaryServerMethodInvoker */
            Instrumentation.AddClassToInstrument(InstrumentedClassName,
                new MethodMatch("System.Threading.Tasks.Task HandleCallAsyncCore(Microsoft.AspNetCore.Http.HttpContext,Grpc.AspNetCore.Server.Internal.HttpContextServerCallContext)",
                                    GrpcAspNetCoreEntry, -1)); 
        }
    }
}
