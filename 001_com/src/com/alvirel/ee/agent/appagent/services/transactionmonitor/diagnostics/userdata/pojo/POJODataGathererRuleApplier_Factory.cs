/*
 * Provides a dependency-injection factory for POJODataGathererRuleApplier, combining a BCI engine
 * provider with an interceptor provider; unlike the other two factories shown, it applies no
 * members injector.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo
{
    using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;

    public sealed class POJODataGathererRuleApplier_Factory : dagger.@internal.Factory<POJODataGathererRuleApplier>, AlviRel.Common.IServiceProvider<POJODataGathererRuleApplier>
    {
        private readonly AlviRel.Common.IServiceProvider<IBCIEngineService> bciEngineProvider;
        /// <summary>
        /// Held as a provider, so the interceptor is obtained only when Get runs, not when the
        /// factory is built.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<POJODataGathererInterceptor> interceptorProvider;

        public POJODataGathererRuleApplier_Factory(AlviRel.Common.IServiceProvider<IBCIEngineService> bciEngineProvider, AlviRel.Common.IServiceProvider<POJODataGathererInterceptor> interceptorProvider)
        {
            this.bciEngineProvider = bciEngineProvider;
            this.interceptorProvider = interceptorProvider;
        }
        /// <summary>
        /// Each call asks the engine provider first and the interceptor provider second, then
        /// returns a new applier built from both values.
        /// </summary>
        public POJODataGathererRuleApplier Get()
        {

            return new POJODataGathererRuleApplier(bciEngineProvider.Get(), interceptorProvider.Get());
        }

        /// <summary>
        /// Static shortcut that forwards both providers unchanged to the constructor.
        /// </summary>
        public static dagger.@internal.Factory<POJODataGathererRuleApplier> create(AlviRel.Common.IServiceProvider<IBCIEngineService> bciEngineProvider, AlviRel.Common.IServiceProvider<POJODataGathererInterceptor> interceptorProvider)
        {
            return new POJODataGathererRuleApplier_Factory(bciEngineProvider, interceptorProvider);
        }
    }
}
