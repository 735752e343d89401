/*
 * Extends IKernel with five directory and node-name getters marked Obsolete, which makes compiler
 * warnings at call sites. getAgentRuntimeDir and getNodeDirName also exist on
 * IAgentInstallManager. getDataScrubber returns the ISensitiveDataScrubber.
 */
using System;
using System.ServiceModel;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.util.scrub;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IAgentKernel : IKernel
    {
        [Obsolete]
        String getAgentRuntimeDir();

        [Obsolete]
        String getConfDir();

        [Obsolete]
        String getRuntimeConfDir();

        [Obsolete]
        String getBaseConfDir();

        [Obsolete]
        String getNodeDirName();

        ISensitiveDataScrubber getDataScrubber();
    }
}
