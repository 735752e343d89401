/*
 * Uses the TaskInstrumentor matches unchanged and adds only the INetFxInstrumentor interface.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NetFxTaskInstrumentor : TaskInstrumentor, INetFxInstrumentor
    {

    }
}
