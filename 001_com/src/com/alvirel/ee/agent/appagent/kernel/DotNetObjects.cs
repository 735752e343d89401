using AlviRel.Agent.Communication.Controller;
using AlviRel.Common;
using Translation = AlviRel.Common.Translation;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public class JavaAgent : IJavaAgent, IKernelHost, IAgentEnvironment
    {
        /// <summary>
        /// Created eagerly by the static initializer, so every caller of getInstance shares this
        /// one object for the life of the AppDomain.
        /// </summary>
        private static readonly JavaAgent _instance = new JavaAgent();

        public static JavaAgent getInstance()
        {
            return _instance;
        }

        public IKernel getKernel()
        {
            // The kernel is owned by DotNetAgent; this only hands it through, so it reflects
            // whatever DotNetAgent holds at call time.
            return DotNetAgent.Kernel;
        }

        /// <summary>
        /// Left empty, so a node name passed here is dropped and never stored.
        /// </summary>
        [Translation.JavaNotImplemented()]
        public void setNodeName(string getApplicationComponentNodeName)
        {

        }

        public string getAgentVersion()
        {
            return AgentProperties.getInstance().getAgentVersion();
        }

        /// <summary>
        /// Always false on .NET, so callers take their non-IBM branch.
        /// </summary>
        [Translation.JavaNotImplemented()]
        public Boolean isIBMBinary()
        {
            return false;
        }

        [Translation.JavaNotImplemented()]
        public Boolean isIBMJVM()
        {
            return false;
        }
    }

    /// <summary>
    /// Java lifecycle code is not very translatable because it was designed to primarily work in a Java environment. This class
    ///  contains the chunks of Java lifecycle code that are different for .NET, due to factor such as:
    ///  .NET Native instrumentation, Communications, and others.
    /// </summary>
    public class LifeCycleManagerHelper
    {
        /// <summary>
        /// Always null: .NET supplies no Java-only service, so callers must handle a null result.
        /// </summary>
        public static Service getJavaOnlyServiceInstance(ServiceComponent serviceComponent, String serviceName)
        {
            return null;
        }

        public static void initNodePropertyListeners(ServiceComponent serviceComponent)
        {
            // The only lifecycle step kept for .NET; the other hooks here are intentionally empty.
            serviceComponent.ignoreNestedExceptionMessageConfig();
        }

        public static void initServiceConfigListener(ServiceComponent serviceComponent)
        {

        }

        public static void initAgentTasks(ServiceComponent serviceComponent)
        {

        }

        public static void hotDisableJavaOnlyServices(ServiceComponent serviceComponent, bool disableJmx)
        {
        }

        public static void hotEnableJavaOnlyServices(ServiceComponent serviceComponent)
        {
        }

    }
}
