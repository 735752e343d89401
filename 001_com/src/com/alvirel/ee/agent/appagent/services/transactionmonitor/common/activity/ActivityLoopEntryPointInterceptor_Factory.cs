/*
 * Creates ActivityLoopEntryPointInterceptor objects through a parameterless constructor. The only
 * stored collaborator is a members injector, so anything this factory supplies reaches the
 * interceptor through that injector after construction.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityLoopEntryPointInterceptor_Factory : global::dagger.@internal.Factory<ActivityLoopEntryPointInterceptor>, AlviRel.Common.IServiceProvider<ActivityLoopEntryPointInterceptor> {
        private readonly dagger.MembersInjector<ActivityLoopEntryPointInterceptor> activityLoopEntryPointInterceptorMembersInjector;
        public ActivityLoopEntryPointInterceptor_Factory(dagger.MembersInjector<ActivityLoopEntryPointInterceptor> activityLoopEntryPointInterceptorMembersInjector) {
            this.activityLoopEntryPointInterceptorMembersInjector = activityLoopEntryPointInterceptorMembersInjector;
        }
        public ActivityLoopEntryPointInterceptor Get() {
            // Each call constructs a new interceptor and returns whatever injectMembers yields for
            // it; no provider is called here.
            return global::dagger.@internal.MembersInjectors.injectMembers<ActivityLoopEntryPointInterceptor>(this.activityLoopEntryPointInterceptorMembersInjector, new ActivityLoopEntryPointInterceptor());
        }
        /// <summary>
        /// Static wrapper over the constructor, taking the same single injector argument.
        /// </summary>
        public static dagger.@internal.Factory<ActivityLoopEntryPointInterceptor> create(dagger.MembersInjector<ActivityLoopEntryPointInterceptor> activityLoopEntryPointInterceptorMembersInjector) {
            return new ActivityLoopEntryPointInterceptor_Factory(activityLoopEntryPointInterceptorMembersInjector);
        }
    }
}
