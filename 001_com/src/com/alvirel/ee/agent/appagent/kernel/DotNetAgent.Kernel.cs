using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public static partial class DotNetAgent
    {
        /// <summary>
        /// Holds the AgentKernel; plug-ins in the process (the OpenTelemetry bridge) read this field
        /// by name.
        /// </summary>
        private static IAgentKernel _kernel;

        public static IAgentKernel Kernel
        {
            get => _kernel;
            internal set => _kernel = value;
        }
    }
}
