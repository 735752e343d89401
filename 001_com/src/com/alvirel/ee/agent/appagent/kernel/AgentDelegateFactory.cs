/*
 * Chooses one agent delegate implementation once, when the factory type is first initialized, and
 * hands the same instance out through getAgentDelegate and the base class field. With no install
 * manager the Java delegate is used; otherwise the configured agent type picks a class name, and a
 * null or unlisted type also falls back to Java. Each class is created by reflection from its
 * fully qualified name. A load failure falls back to the Java delegate and then to a dummy
 * delegate, so a missing class is logged instead of failing type initialization.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.constants;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.kernel {
    /// <summary>
    /// This class could be modified to load specific implementations of the agent delegate class. This could allow delegation
    /// of non-essential aspects of the agent, including security sensitive ones like requiring a authenticated handshake
    /// </summary>

    public class AgentDelegateFactory : AgentDelegateFactoryBase {

        /// <summary>
        /// Written only in the static constructor, so every caller shares this one instance for the
        /// process lifetime.
        /// </summary>
        private static readonly IAgentDelegate agentDelegate;

        static AgentDelegateFactory() {
            // Without an install manager the agent type is not consulted at all, and the Java
            // delegate is always chosen.
            if (AgentProperties.getInstance().getInstallManager() == null) {
                agentDelegate = getInstance(javaAgentDelegateClass);
            } else {
                var agentType = AgentProperties.getInstance().getAgentType();
                if (agentType != null) {
                    // Each listed agent type maps to its own class name, for example
                    // NODEJS_APP_AGENT loads the NodeJS delegate; any other value takes the
                    // default branch.
                    switch (agentType) {
                        case AgentType.PHP_APP_AGENT:
                            agentDelegate = getInstance(phpAgentDelegateClass);
                            break;
                        case AgentType.NODEJS_APP_AGENT:
                            agentDelegate = getInstance(nodeJSAgentDelegateClass);
                            break;
                        case AgentType.DOT_NET_APP_AGENT:
                            agentDelegate = getInstance(dotnetAgentDelegateClass);
                            break;
                        case AgentType.PYTHON_APP_AGENT:
                            agentDelegate = getInstance(pythonAgentDelegateClass);
                            break;
                        case AgentType.NATIVE_SDK:
                            agentDelegate = getInstance(nativeSDKDelegateClass);
                            break;
                        case AgentType.NATIVE_DYNAMIC:
                            agentDelegate = getInstance(nativeDynamicDelegateClass);
                            break;
                        case AgentType.NATIVE_WEB_SERVER:
                            agentDelegate = getInstance(nativeWebServerDelegateClass);
                            break;
                        case AgentType.GOLANG_SDK:
                            agentDelegate = getInstance(golangSDKDelegateClass);
                            break;
                        case AgentType.WMB_AGENT:
                            agentDelegate = getInstance(wmbAgentDelegateClass);
                            break;
                        default:
                            agentDelegate = getInstance(javaAgentDelegateClass);
                            break;
                    }

                } else {
                    agentDelegate = getInstance(javaAgentDelegateClass);
                }
            }
            // Mirrors the choice into the base class's shared field so code that works through the
            // base sees the same instance; it runs after every branch, whichever one assigned the
            // field.
            AgentDelegateFactoryBase.agentDelegateBase = agentDelegate;


        }

        /// <summary>
        /// Resolved by name at runtime, so a renamed or moved delegate class must be updated here
        /// or it falls into the fallback path.
        /// </summary>
        private const String phpAgentDelegateClass = "com.alvirel.ee.agent.proxy.php.PhpAgentDelegate";
        private const String nodeJSAgentDelegateClass = "com.alvirel.ee.agent.proxy.nodejs.NodeJSAgentDelegate";
        private const String javaAgentDelegateClass = "com.alvirel.ee.agent.appagent.kernel.JavaAgentDelegate";
        private const String dotnetAgentDelegateClass = "com.alvirel.ee.agent.appagent.kernel.DotnetAgentDelegate";
        private const String pythonAgentDelegateClass = "com.alvirel.ee.agent.proxy.python.PythonAgentDelegate";
        private const String nativeSDKDelegateClass = "com.alvirel.ee.agent.proxy.nativeSDK.NativeSDKDelegate";
        private const String nativeDynamicDelegateClass = "com.alvirel.ee.agent.proxy.nativeDynamic.NativeDynamicDelegate";
        private const String nativeWebServerDelegateClass = "com.alvirel.ee.agent.proxy.nativeWebServer.NativeWebServerDelegate";
        private const String golangSDKDelegateClass = "com.alvirel.ee.agent.proxy.golangSDK.GolangSDKDelegate";
        private const String wmbAgentDelegateClass = "com.alvirel.ee.agent.proxy.wmb.WMBAgentDelegate";

        private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.AgentDelegateFactory");

        /// <summary>
        /// Tries the requested class, then the Java delegate, then a DummyAgentDelegate. For
        /// example, if the PHP class cannot be loaded, the error is logged and the Java delegate is
        /// tried; if that also throws, the dummy is returned.
        /// </summary>
        private static IAgentDelegate getInstance(String className) {
            try {
                return ReflectionUtility.newInstance<IAgentDelegate>(ReflectionUtility.classForName(className, true, typeof(AgentDelegateFactory)));
            } catch (Exception e) {
                logger.Error(e,"Error while instantiating the agent specific operations class");
                try {
                    logger.Error("Trying to instantiate with JavaAgentDelegate");
                    return ReflectionUtility.newInstance<IAgentDelegate>(ReflectionUtility.classForName(javaAgentDelegateClass, true, typeof(AgentDelegateFactory)));
                } catch (Exception ex) {
                    logger.Error(ex,"Error while trying to instantiate with JavaAgentDelegate");
                }
            }
            // Reached only when both reflective attempts have thrown.
            logger.Error("Constructing dummy agent delegate");
            return new DummyAgentDelegate();
        }

        public static IAgentDelegate getAgentDelegate() {
            return agentDelegate;
        }
    }
}
