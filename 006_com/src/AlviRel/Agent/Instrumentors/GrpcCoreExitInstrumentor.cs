/*
 * Registers the unary client call methods of Grpc.Core's internal AsyncCall`2. The blocking
 * UnaryCall and the task-returning UnaryCallAsync get separate interceptor names, so synchronous
 * and asynchronous exits can be told apart.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class GrpcCoreExitInstrumentor : AInstrumentor
    {
        public const string GrpcCoreExitSync = "gRPC Core Exit Sync";
        public const string GrpcCoreExitAsync = "gRPC Core Exit Async";

        public GrpcCoreExitInstrumentor()
        {
            // The signatures write the class's two generic arguments as T1, the parameter type,
            // and T2, the result type.
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* class declaration */
            Instrumentation.AddClassToInstrument("Grpc.Core.Internal.AsyncCall`2",
                ClassMatchType.IsClass,
                new MethodMatch($"System.Threading.Tasks.Task`1<T2> UnaryCallAsync(T1)", MethodMatchType.Signature,
                                    GrpcCoreExitAsync, -1),
                new MethodMatch($"T2 UnaryCall(T1)", MethodMatchType.Signature,
                                    GrpcCoreExitSync, -1));
        }
    }
}
