namespace AlviRel.Agent
{
    /// <summary>
    /// Contains the common values used for setting the NDC context for the purpose of appagent logging.
    /// </summary>
    internal static class AgentLogContext
    {
        public const string AGENT = "com.alvirel.agent.";
        /// <summary>
        /// Nested under the agent prefix to form a sub-context.
        /// </summary>
        public const string SECAPP = AGENT + "secapp.";
    }
}
