namespace AlviRel.Agent.Services
{
    /// <summary>
    /// Decides whether to block the issuing of a runtime event and returns the decisions in an event context<br />
    /// You can implement this interface to create custom logic to intercept<br />
    /// Requires the child to implement the functional filter logic.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IPolicyFilter<T>
        where T : RuntimeEvent
    {
        /// <summary>
        /// Filters data
        /// </summary>
        /// <param name="runtimeEvent">Event data</param>
        /// <param name="transaction">Current thread/transaction state</param>
        /// <param name="webRequest">Web request state</param>
        /// <returns>Whether to block or allow the request.</returns>
        IPolicyResult<T> Filter(T runtimeEvent, ITransactionMetadata transaction, IWebRequestMetadata webRequest);
    }
}
