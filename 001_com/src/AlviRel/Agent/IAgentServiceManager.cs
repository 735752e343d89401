using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Agent.Services;

namespace AlviRel.Agent
{
    /// <summary>
    /// Manages the lifetime of the core services and components used by the agent to trace and report on
    /// transactions from within IIS.
    /// </summary>
    public interface IAgentServiceManager
    {
        /// <summary>
        /// Gets the configuration state of the agent encapsulating the controller configuration, the java-agent and 
        /// application level configuration state of the app. 
        /// </summary>
        /// <value>The service configuration.</value>
        IAgentConfiguration Configuration { get; }

        /// <summary>
        /// Gets the transaction monitor backend singleton processing transaction monitor events
        /// received from the agent to produce transactions, indentify exit calls, collect run-time 
        /// dev-level stats etc.
        /// </summary>
        /// <value>The transaction monitor.</value>
        ITransactionMonitor TransactionMonitor { get; }

        /// <summary>
        /// Gets one of the services offered by the agent that are used by agent components.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <returns>The service if is regsitered, null otherwise.</returns>
        T GetAgentService<T>() where T : IAgentService;

        /// <summary>
        /// Gets a reference to an initialized agent component reference named <typeparamref name="T"/>. Note that since
        /// the lifetime of the components in the agent is defined by the CLR, the agent is internally subject to AppDomain
        /// changes that can occur on an IIS e.g. due to recycle. Accordingly if this reference is used in a long-running 
        /// scenario where the lifetime of this reference can possibly span that of the AppDomain, it is the caller's responsibility
        /// to obtain this reference again
        /// </summary>
        /// <typeparam name="T">The component interface type, for example IProcessMonitorComponent interface.</typeparam>
        /// <returns></returns>
        T GetComponent<T>() where T : IAgentComponent;

        /// <summary>
        /// same as GetComponent but returns a value indicating if the invocation succeeded or not
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        bool TryGetComponent<T>(out T component) where T : IAgentComponent;
    }
}
