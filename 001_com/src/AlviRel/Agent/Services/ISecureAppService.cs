namespace AlviRel.Agent.Services
{
    /// <summary>
    /// Facade for working with SecureApp features.
    /// </summary>
    internal interface ISecureAppService : IAgentService
    {
        /// <summary>
        /// Whether SecureApp features are on.
        /// </summary>
        bool Enabled { get; }
        /// <summary>
        /// Policy engine exposes the current in-memory configuration state.
        /// Note that this data is shared between threads.
        /// </summary>
        IPolicyEngine PolicyEngine { get; }

        /// <summary>
        /// Runtime event dispatcher is the issuer of events to the back-end server and to logs.
        /// </summary>
        IRuntimeEventDispatcher RuntimeEventDispatcher { get; }

        /// <summary>
        /// Raised when the server connection is re-established.
        /// </summary>
        event ServerConnectedEventHandler OnServerReconnected;
    }
}
