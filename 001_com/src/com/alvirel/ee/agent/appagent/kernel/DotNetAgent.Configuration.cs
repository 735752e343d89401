using AlviRel.Agent;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public static partial class DotNetAgent
    {
        public static Configuration Configuration { get; internal set; }
    }
}
