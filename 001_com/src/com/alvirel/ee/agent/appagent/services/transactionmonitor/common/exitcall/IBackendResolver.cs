using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall {
    /// <summary>
    ///     BackendResolver interface which is used to resolve hostname of an invoked Object by parsing parameter list and return object
    /// </summary>
    public interface IBackendResolver {
        /// <summary>
        ///     Method to identify HostName
        /// </summary>
        /// <param name="currentExitCall"></param>
        /// <returns> HostInfo which contains parsed information </returns>
        HostInfo identifyBackendHost(CurrentExitCall currentExitCall);

        /// <summary>
        ///     Method to check whether the BackendResolver is initialized
        /// </summary>
        bool isInitialized();

    }
}
