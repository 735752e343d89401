/*
 * Supplies the class loader provider through getClassLoaderProvider on a LifeCycleManager module,
 * which receives both a WebSphere MBean server checker and a no-op class loader provider. The
 * module decides what to return from those two inputs. This factory only gathers them, forwards
 * them and null-checks the result.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger;
    using dagger.@internal;
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.agent.appagent.services.jmxservice.appserver.websphere;
    using com.alvirel.ee.agent.appagent.services.bciengine;
    using AlviRel.Common;
    using static dagger.@internal.Preconditions;

    public sealed class LifeCycleManager_GetClassLoaderProviderFactory : Factory<IClassLoaderProvider>, IServiceProvider<IClassLoaderProvider>
    {
        private readonly LifeCycleManager module;
        private readonly IServiceProvider<WebSphereMBeanServerChecker> webSphereMBeanServerCheckerProvider;
        private readonly IServiceProvider<NoopClassLoaderProvider> noopClassLoaderProvider;
        public LifeCycleManager_GetClassLoaderProviderFactory(LifeCycleManager module, IServiceProvider<WebSphereMBeanServerChecker> webSphereMBeanServerCheckerProvider, IServiceProvider<NoopClassLoaderProvider> noopClassLoaderProvider)
        {
            this.module = module;
            this.webSphereMBeanServerCheckerProvider = webSphereMBeanServerCheckerProvider;
            this.noopClassLoaderProvider = noopClassLoaderProvider;
        }
        public IClassLoaderProvider Get()
        {
            // Both providers are asked for an object on every call, whichever one the module uses,
            // because arguments are evaluated before the method runs. A null result from the
            // module throws through checkNotNull with the shown message.
            return checkNotNull(module.getClassLoaderProvider(webSphereMBeanServerCheckerProvider.Get(), noopClassLoaderProvider.Get()), "Cannot return null from a non-@Nullable @Provides method");
        }
        public static Factory<IClassLoaderProvider> create(LifeCycleManager module, IServiceProvider<WebSphereMBeanServerChecker> webSphereMBeanServerCheckerProvider, IServiceProvider<NoopClassLoaderProvider> noopClassLoaderProvider)
        {
            return new LifeCycleManager_GetClassLoaderProviderFactory(module, webSphereMBeanServerCheckerProvider, noopClassLoaderProvider);
        }
    }
}
