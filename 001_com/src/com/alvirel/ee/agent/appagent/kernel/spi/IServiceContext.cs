using System;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
    /// A service can interrogate its context (which is the container it runs in -- <see cref="IKernel"/>) for information about the agent installation or
    /// query for other services by name or service interface.
    /// </summary>
    public interface IServiceContext
    {
        /// <summary>
        /// Gets the service, <code>Service</code>, by service implementation class, <code>serviceIntfClass</code>.
        /// </summary>
        /// <param name="serviceIntfClass"> </param>
        /// <returns> service </returns>
        [Obsolete]
        Service getService(Type serviceIntfClass);

        /// <summary>
        /// Gets the installation directory.
        /// </summary>
        /// <returns> installation directory </returns>
        [Obsolete]
        string getInstallDir();

        /// <summary>
        /// Gets the agent scheduler.
        /// </summary>
        /// <returns> agent scheduler </returns>
        [Obsolete]
        IAgentScheduledExecutorService getAgentScheduler();

        /// <summary>
        /// Gets the kernel, <code>IKernel</code>.
        /// </summary>
        /// <returns> kernel </returns>
        IKernel getKernel();

        /// <summary>
        /// Gets the agent <code>runtime</code> directory.
        /// </summary>
        /// <returns> agent runtime directory </returns>
        [Obsolete]
        string getAgentRuntimeDir();

        /// <summary>
        /// Gets the agent <code>conf</code> directory.
        /// </summary>
        /// <returns> agent conf directory </returns>
        [Obsolete]
        string getConfDir();

        /// <summary>
        /// Gets the agent runtime <code>conf</code> directory.
        /// </summary>
        /// <returns> agent runtime conf directory </returns>
        [Obsolete]
        string getRuntimeConfDir();

        /// <summary>
        /// Gets the agent base <code>conf</code> directory.
        /// </summary>
        /// <returns> agent base conf directory </returns>
        [Obsolete]
        string getBaseConfDir();
        /// <summary>
        /// Gets the node directory name </summary>
        /// <returns> The custom node directory name, if present. 
        /// Returns default node directory name "dotnetagent" otherwise </returns>
        [Obsolete]
        string getNodeDirName();
    }
}
