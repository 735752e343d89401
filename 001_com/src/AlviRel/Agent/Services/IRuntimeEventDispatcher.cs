namespace AlviRel.Agent.Services
{
    /// <summary>
    /// Dispatching events to the various back-ends: back-end server, file log, etc.
    /// </summary>
    public interface IRuntimeEventDispatcher : IAgentService
    {
        /// <summary>
        /// Receives the policy result, not the bare event, so the block decision travels with it.
        /// </summary>
        void Dispatch(IPolicyResult<ProcessExecuteEvent> policyResult);
    }
}
