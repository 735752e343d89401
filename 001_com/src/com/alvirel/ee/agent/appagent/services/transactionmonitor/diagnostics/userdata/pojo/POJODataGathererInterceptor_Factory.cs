/*
 * Provides a dependency-injection factory for POJODataGathererInterceptor, pairing a members
 * injector with a provider of the AnalyticsPojoDataGatherer that the interceptor wraps.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo
{
    using MembersInjectors = dagger.@internal.MembersInjectors;

    public sealed class POJODataGathererInterceptor_Factory : dagger.@internal.Factory<POJODataGathererInterceptor>, AlviRel.Common.IServiceProvider<POJODataGathererInterceptor>
    {
        private readonly dagger.MembersInjector<POJODataGathererInterceptor> pOJODataGathererInterceptorMembersInjector;
        /// <summary>
        /// Asked once per Get, so each interceptor receives whatever gatherer the provider
        /// currently yields.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<AnalyticsPojoDataGatherer> dataGathererProvider;

        public POJODataGathererInterceptor_Factory(dagger.MembersInjector<POJODataGathererInterceptor> pOJODataGathererInterceptorMembersInjector, AlviRel.Common.IServiceProvider<AnalyticsPojoDataGatherer> dataGathererProvider)
        {
            this.pOJODataGathererInterceptorMembersInjector = pOJODataGathererInterceptorMembersInjector;
            this.dataGathererProvider = dataGathererProvider;
        }
        /// <summary>
        /// Builds a new interceptor on every call around the gatherer the provider returns at that
        /// moment, then runs the members injector over it and returns the result.
        /// </summary>
        public POJODataGathererInterceptor Get()
        {
            return MembersInjectors.injectMembers(pOJODataGathererInterceptorMembersInjector, new POJODataGathererInterceptor(dataGathererProvider.Get()));
        }

        /// <summary>
        /// Static entry point that only forwards both arguments to the constructor.
        /// </summary>
        public static dagger.@internal.Factory<POJODataGathererInterceptor> create(dagger.MembersInjector<POJODataGathererInterceptor> pOJODataGathererInterceptorMembersInjector, AlviRel.Common.IServiceProvider<AnalyticsPojoDataGatherer> dataGathererProvider)
        {
            return new POJODataGathererInterceptor_Factory(pOJODataGathererInterceptorMembersInjector, dataGathererProvider);
        }
    }
}
