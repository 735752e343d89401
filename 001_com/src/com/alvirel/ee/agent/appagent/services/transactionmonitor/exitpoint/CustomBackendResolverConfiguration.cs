/*
 * Holds one node property: whether display names of custom backends get the custom-definition
 * prefix. It exists as a lazily created singleton that registers itself for configuration-property
 * change notifications when a kernel injector exists at construction, and the annotated setter
 * receives the value.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
    [NodePropertyListener(id = "CustomBackendResolverConfiguration")]
    public class CustomBackendResolverConfiguration
    {
        private sealed class CustomBackendResolverConfigurationInstance
	    {
		    public static readonly CustomBackendResolverConfiguration INSTANCE = new CustomBackendResolverConfiguration();
	    }

        private bool isPrependingCustomDefPrefixField;

        private CustomBackendResolverConfiguration()
        {
            ServiceComponent injector = LifeCycleManager.getInjector();

			// If no injector exists when the singleton is first created, the listener is never
			// registered and the flag keeps its default of false.
			if (injector != null)
			{
                injector.getConfigManager().registerConfigPropertyChangeListener(this);
			}
		}

        /// <summary>
        /// Display names are cached, so a change only affects backends whose names are generated
        /// afterwards.
        /// </summary>
        [NodeProperty(key = "is-prepending-custom-def-backend-prefix", defaultValue = "false", description = "Whether prepending the custom def prefix to the custom backend prefix. Since the display name is cached, the backends need to be deleted to take effect.")]
        public virtual void setIsPrependingCustomDefPrefix(bool isPrependingCustomDefPrefix)
        {
            isPrependingCustomDefPrefixField = isPrependingCustomDefPrefix;
        }

        public virtual bool isPrependingCustomDefPrefix()
        {
            return isPrependingCustomDefPrefixField;
        }

        public static CustomBackendResolverConfiguration getInstance()
        {
            return CustomBackendResolverConfigurationInstance.INSTANCE;
        }
    }
}
