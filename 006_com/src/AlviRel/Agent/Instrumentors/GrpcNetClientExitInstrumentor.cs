using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class GrpcNetClientExitInstrumentor : AInstrumentor
    {
        public const string GrpcNetClientExit = "gRPC Async Exit";
        /// <summary>
        /// The `2 suffix means exactly two generic parameters; the name has to match the runtime
        /// type exactly.
        /// </summary>
        public const string InstrumentedClassName = "Grpc.Net.Client.Internal.GrpcCall`2";

        /// <summary>
        /// RunCall takes the outgoing HttpRequestMessage and an optional deadline as its
        /// parameters.
        /// </summary>
        public GrpcNetClientExitInstrumentor() 
        {
            /* GrpcCall - this is the low level class used by any generated strong types -- The entry and exit points are the same
            * method, so we use a guard to only run the exit point interceptors' start. The entry (server) processes, runs on a separate CLR
            * doing its own guard & correlation */
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* class declaration */
            Instrumentation.AddClassToInstrument(InstrumentedClassName,
            ClassMatchType.IsClass,
            new MethodMatch("System.Threading.Tasks.Task RunCall(System.Net.Http.HttpRequestMessage,System.Nullable`1<System.TimeSpan>)", 
                            GrpcNetClientExit, -1));
        }
    }
}
