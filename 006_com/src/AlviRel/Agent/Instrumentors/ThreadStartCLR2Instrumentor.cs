/*
 * Reuses ThreadStartInstrumentor unchanged as a sealed CLR2 variant with no members of its own.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class ThreadStartCLR2Instrumentor : ThreadStartInstrumentor
    {
    }
}
