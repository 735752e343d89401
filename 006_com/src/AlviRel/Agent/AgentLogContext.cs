/*
 * Dotted log-context prefixes; SECAPP extends AGENT with a further segment.
 */
namespace AlviRel.Agent
{
    internal static class AgentLogContext
    {
        public const string AGENT = "com.alvirel.agent." ;
        public const string SECAPP = AGENT + "secapp.";
    }
}
