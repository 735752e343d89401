/*
 * Creates HotEnableDisableNotifier objects in two steps: construction with the no-argument
 * constructor, then member injection through the supplied MembersInjector, whose result Get
 * returns.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger;
    using dagger.@internal;
    using AlviRel.Common;
    public sealed class HotEnableDisableNotifier_Factory : Factory<HotEnableDisableNotifier>, IServiceProvider<HotEnableDisableNotifier>
    {
        private readonly MembersInjector<HotEnableDisableNotifier> hotEnableDisableNotifierMembersInjector;
        public HotEnableDisableNotifier_Factory(MembersInjector<HotEnableDisableNotifier> hotEnableDisableNotifierMembersInjector)
        {
            this.hotEnableDisableNotifierMembersInjector = hotEnableDisableNotifierMembersInjector;
        }
        /// <summary>
        /// Dependencies are injected only after construction, so the notifier's constructor cannot
        /// rely on injected members. Each call yields a new, separately injected object.
        /// </summary>
        public HotEnableDisableNotifier Get()
        {
            return MembersInjectors.injectMembers(hotEnableDisableNotifierMembersInjector, new HotEnableDisableNotifier());
        }
        public static Factory<HotEnableDisableNotifier> create(MembersInjector<HotEnableDisableNotifier> hotEnableDisableNotifierMembersInjector)
        {
            return new HotEnableDisableNotifier_Factory(hotEnableDisableNotifierMembersInjector);
        }
    }
}
