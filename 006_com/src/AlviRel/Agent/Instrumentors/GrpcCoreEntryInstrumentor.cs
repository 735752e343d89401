using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class GrpcCoreEntryInstrumentor : AInstrumentor
    {
        public const string GrpcCoreEntry = "Grpc Core Entry";
        /// <summary>
        /// Grpc.Core's handler takes two generic parameters, unlike the three in the AspNetCore
        /// variant.
        /// </summary>
        public const string InstrumentedClassName = "Grpc.Core.Internal.UnaryServerCallHandler`2";

        public GrpcCoreEntryInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* class declaration - there is overlap in the entry point ... better than using the first 'using' statement and working back is to use the inner most method
             * invocation prior to the gRPC consumer implementation ... in this case, its UnaryServerMethodInvoker */
            Instrumentation.AddClassToInstrument(InstrumentedClassName,
                new MethodMatch($"System.Threading.Tasks.Task HandleCall(Grpc.Core.Internal.ServerRpcNew,Grpc.Core.Internal.CompletionQueueSafeHandle)",
                                    GrpcCoreEntry, -1));
        }
    }
}
