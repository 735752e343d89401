namespace AlviRel.Agent
{
    /// <summary>
    /// Assigns a new context Id for the portion of a distributed trace identified by an original context Id.
    /// </summary>
    internal interface IContextIdGenerator
    {
        /// <summary>
        /// Maps an original 64-bit id to a 32-bit context id.
        /// </summary>
        int AssignContextId(long originalId);
    }
}
