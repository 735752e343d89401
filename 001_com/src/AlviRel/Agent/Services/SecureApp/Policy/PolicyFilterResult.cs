/*
 * Holds one policy decision: the event, the transaction and web request metadata it was judged
 * with, the policy name, whether it blocks, and a message. All values are set once in the
 * constructor and are read-only.
 */
namespace AlviRel.Agent.Services.SecureApp.Policy
{
    internal class PolicyFilterResult<T> : IPolicyResult<T>
    where T : RuntimeEvent
    {
        public T Event { get; }
        public ITransactionMetadata Transaction { get; }
        public IWebRequestMetadata WebRequest { get; }

        public string Name { get; }

        public bool IsBlocked { get; }

        public string Message { get; }

        /// <summary>
        /// No argument is checked, so nulls are stored exactly as given.
        /// </summary>
        public PolicyFilterResult(T runtimeEvent, ITransactionMetadata transactionMetadata, IWebRequestMetadata webRequestMetadata, string name, bool isBlocked, string message)
        {
            Event = runtimeEvent;
            Transaction = transactionMetadata;
            WebRequest = webRequestMetadata;
            Name = name;
            IsBlocked = isBlocked;
            Message = message;
        }
    }
}
