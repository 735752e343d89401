/*
 * Holds the static flag reTransformSupported as state shared across the process. Both constructors
 * are empty, so the flag keeps its default of false until some caller sets it.
 */
using AlviRel.Utils;
using System.Security.Principal;
using AlviRel.Shared.Communication.protobuf;
using gprotobuf = global::ProtoBuf;
using AlviRel.Agent.Communication;
using AlviRel.Utils.Wrappers;
using AlviRel.Shared.Communication;
using AlviRel.Agent.Conf;
using System.CodeDom.Compiler;
using AlviRel.Agent;
using AlviRel.Coordinator.MachineAgent;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace com.alvirel.ee.agent.appagent
{
    public class AgentEntryPoint
    {
        /// <summary>
        /// This static field is shared by all instances and is read and written directly, with no
        /// synchronization.
        /// </summary>
        public static bool reTransformSupported;

        public AgentEntryPoint()
        {
        }

        static AgentEntryPoint()
        {
        }
    }
}
