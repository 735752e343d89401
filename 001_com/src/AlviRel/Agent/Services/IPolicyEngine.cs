namespace AlviRel.Agent.Services
{
    /// <summary>
    /// Determines runtime event state and whether the AppAgent should not record the entry (block).
    /// </summary>
    public interface IPolicyEngine
    {
        IEventProcessingPolicy EventProcessingPolicy { get; }
        bool IsEnabled { get; }

        /// <summary>
        /// Get the policy filter.
        /// </summary>
        /// <typeparam name="T">Runtime event type</typeparam>
        /// <returns>A policy filter object</returns>
        IPolicyFilter<T> GetPolicyFilter<T>()
            where T : RuntimeEvent;

        /// <summary>
        /// Raised when the policy changes.
        /// </summary>
        event PolicyUpdatedEventHandler OnPolicyUpdated;
    }
}
