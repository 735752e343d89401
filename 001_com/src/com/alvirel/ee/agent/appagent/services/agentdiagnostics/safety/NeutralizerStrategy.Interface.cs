using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
    /// <summary>
    /// Strategy for turning off faulty instrumentation points. It also listens for transaction
    /// monitor hot disable and hot enable.
    /// </summary>
    public interface NeutralizerStrategy : IBTDataLifecycleListener
    {
        /// <summary>
        /// Blacklist an instrumentation <code>className</code>::<code>methodName</code> with ID
        /// <code>transformationId</code> from having its pointcut infiltrated.
        /// </summary>
        /// <param name="className"> </param>
        /// <param name="methodName"> </param>
        /// <param name="transformationId"> </param>
        void blacklistInstrumentationPoint(string className, string methodName, int transformationId);

        /// <summary>
        /// Unblacklist all blacklisted classes, methods and transformation IDs.
        /// </summary>
        void revertAllInstrumentationNeutralization();

        /// <summary>
        /// Resets the strategy's internal state. Compare revertAllInstrumentationNeutralization,
        /// which lifts the blacklisting.
        /// </summary>
        void reset();
    }
}
