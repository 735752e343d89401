using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    /// <summary>
    /// A registry for ServiceEndpoints
    /// </summary>
    public interface IServiceEndpointRegistry
    {
        /// <summary>
        /// Request the registration of a service end point with the ADR.
        /// </summary>
        /// <param name="serviceEndpoint">service endpoint to be added.</param>
        long? registerServiceEndpoint(ServiceEndpoint serviceEndpoint);

        /// <summary>
        /// Request the un-registration of a set of service end points from the Controller.
        /// </summary>
        /// <param name="sepAddIds">Adds ids of the service end points to be un-registered.</param>
        void unregisterServiceEndpoint(ADHashSet<long?> sepAddIds);

        /// <summary>
        /// Request the un-registration of service end point from the Controller.
        /// </summary>
        /// <param name="sepAddId">Add id of the service endpoint to be un-registered.</param>
        void unregisterServiceEndpoint(long? sepAddId);

        /// <summary>
        /// Get the maximum number of service end points allowed per node.
        /// </summary>
        /// <returns>the maximum number of service end points allowed per node. -1 if no limit to the number of service end points allowed</returns>
        int getMaxServiceEndPointsPerNode();

        /// <summary>
        /// Set the maximum number of service end points allowed per node.
        /// </summary>
        /// <param name="maxServiceEndPointsPerNode">maximum number of service end points allowed per node</param>
        void setMaxServiceEndPointsPerNode(int maxServiceEndPointsPerNode);

        /// <summary>
        /// Get the maximum number of service end points allowed per entry point type.
        /// </summary>
        /// <returns>the maximum number of service end points allowed per entry point type</returns>
        int getMaxServiceEndpointPerEntryPointType();

        /// <summary>
        /// Set the maximum number of service end points allowed per entry point type.
        /// </summary>
        /// <param name="maxServiceEndpointPerEntryPointType">maximum number of service end points allowed per entry point type.</param>
        void setMaxServiceEndpointPerEntryPointType(int maxServiceEndpointPerEntryPointType);

        /// <summary>
        /// Get the maximum number of service end points allowed per async type.
        /// </summary>
        /// <returns>the maximum number of service end points allowed per async type.</returns>
        int getMaxServiceEndpointPerAsyncType();

        /// <summary>
        /// Set the maximum number of service end points allowed per async type.
        /// </summary>
        /// <param name="maxServiceEndpointPerEntryPointType">maximum number of service end points allowed per async type.</param>
        void setMaxServiceEndpointPerAsyncType(int maxServiceEndpointPerEntryPointType);

        /// <summary>
        /// Get the maximum number of service end points allowed per thread.
        /// </summary>
        /// <returns>the maximum number of service end points allowed per thread.</returns>
        int getMaxServiceEndPointsPerThread();

        /// <summary>
        /// Set the maximum number of service end points allowed per thread.
        /// </summary>
        /// <param name="maxServiceEndPointsPerThread">maximum number of service end points allowed per thread</param>
        void setMaxServiceEndPointsPerThread(int maxServiceEndPointsPerThread);

        /// <summary>
        /// Indicates whether the service endpoint type limit per node has been reached.
        /// </summary>
        /// <param name="sep">The service endpoint.</param>
        /// <returns>whether the service endpoint type limit per node has been reached.</returns>
        bool isServiceEndpointPerTypeLimitReached(ServiceEndpoint sep);

        /// <summary>
        /// Checks if the limit for max service endpoint creation per thread has been reached.
        /// </summary>
        bool isMaxServiceEndpointPerThreadReached(IBTContext btContext);

        /// <summary>
        /// Get the number of service end points currently registered by the ADR.
        /// </summary>
        /// <returns>the number of service end points currently registered by the ADR.</returns>
        int getCurrentServiceEndpointCount();

        /// <summary>
        /// Provides access to the <see cref="AbstractADDRegistrar"/> instance to which this class is delegating to.
        /// </summary>
        AbstractADDRegistrar getAddRegistrar();


        /// <summary>
        /// Reports whether service endpoints of async types are enabled. Read this alongside
        /// getMaxServiceEndpointPerAsyncType: the per-async-type limit describes a cap on count,
        /// while this flag is a separate on or off switch, and the contract here does not make one
        /// depend on the other.
        /// </summary>
        bool isAsyncServiceEndpointEnabled();

        /// <summary>
        /// Resets the registry. The contract does not say whether the limits set through the
        /// setters or the count from getCurrentServiceEndpointCount survive this call, so callers
        /// that rely on particular limits should set them again afterwards rather than assume they
        /// are kept.
        /// </summary>
        void reset();

        /// <summary>
        /// Switches async service endpoints on or off. The value is read back through
        /// isAsyncServiceEndpointEnabled, so the getter and this setter must stay paired if either
        /// is renamed or its meaning changes.
        /// </summary>
        void setAsyncServiceEndpointEnabled(bool enableAsyncServiceEndpoint);
    }
}
