/*
 * Provides a dependency-injection factory that builds AnalyticsPojoDataGatherer objects: the
 * constructor captures a members injector and a ThreadLocalManager provider, and each Get call
 * uses both of them to produce a fresh gatherer.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo
{
    using ThreadLocalManager = com.alvirel.ee.agent.appagent.services.ThreadLocalManager;
    using MembersInjectors = dagger.@internal.MembersInjectors;

    public sealed class AnalyticsPojoDataGatherer_Factory : dagger.@internal.Factory<AnalyticsPojoDataGatherer>, AlviRel.Common.IServiceProvider<AnalyticsPojoDataGatherer>
    {
        /// <summary>
        /// Applied after construction to fill the injectable members that the constructor itself
        /// does not set.
        /// </summary>
        private readonly dagger.MembersInjector<AnalyticsPojoDataGatherer> analyticsPojoDataGathererMembersInjector;
        private readonly AlviRel.Common.IServiceProvider<ThreadLocalManager> threadLocalManagerProvider;

        public AnalyticsPojoDataGatherer_Factory(dagger.MembersInjector<AnalyticsPojoDataGatherer> analyticsPojoDataGathererMembersInjector, AlviRel.Common.IServiceProvider<ThreadLocalManager> threadLocalManagerProvider)
        {
            this.analyticsPojoDataGathererMembersInjector = analyticsPojoDataGathererMembersInjector;
            this.threadLocalManagerProvider = threadLocalManagerProvider;
        }
        /// <summary>
        /// Creates a new gatherer on every call, asking the provider for a ThreadLocalManager
        /// first, then passes the object through injectMembers and returns what that call returns.
        /// </summary>
        public AnalyticsPojoDataGatherer Get()
        {
            return MembersInjectors.injectMembers(analyticsPojoDataGathererMembersInjector, new AnalyticsPojoDataGatherer(threadLocalManagerProvider.Get()));
        }

        /// <summary>
        /// Static shortcut equivalent to calling the constructor with the same two arguments.
        /// </summary>
        public static dagger.@internal.Factory<AnalyticsPojoDataGatherer> create(dagger.MembersInjector<AnalyticsPojoDataGatherer> analyticsPojoDataGathererMembersInjector, AlviRel.Common.IServiceProvider<ThreadLocalManager> threadLocalManagerProvider)
        {
            return new AnalyticsPojoDataGatherer_Factory(analyticsPojoDataGathererMembersInjector, threadLocalManagerProvider);
        }
    }
}
