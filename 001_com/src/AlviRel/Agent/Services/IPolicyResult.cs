namespace AlviRel.Agent.Services
{
    public interface IPolicyResult<T>
        where T : RuntimeEvent
    {
        T Event { get; }
        ITransactionMetadata Transaction { get; }
        IWebRequestMetadata WebRequest { get; }

        /// <summary>
        /// The name of the filter.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// True if the AppAgent should block the response.
        /// </summary>
        bool IsBlocked { get; }

        /// <summary>
        /// In the case of blocked execution, the reason behind the block.
        /// </summary>
        string Message { get; }
    }
}
