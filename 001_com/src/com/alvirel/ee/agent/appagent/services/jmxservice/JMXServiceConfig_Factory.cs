/*
 * Makes JMXServiceConfig objects for the dependency-injection container by constructing one with
 * its parameterless constructor and then passing it through the stored members injector, which
 * fills its injectable members after construction.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.jmxservice
{
    public sealed class JMXServiceConfig_Factory : dagger.@internal.Factory<JMXServiceConfig>, IServiceProvider<JMXServiceConfig>
    {
        private readonly dagger.MembersInjector<JMXServiceConfig> jMXServiceConfigMembersInjector;

        public JMXServiceConfig_Factory(dagger.MembersInjector<JMXServiceConfig> jMXServiceConfigMembersInjector)
        {
            this.jMXServiceConfigMembersInjector = jMXServiceConfigMembersInjector;
        }

        public JMXServiceConfig Get()
        {
            // Each call constructs and injects a separate object and returns it. Injection runs
            // only after the constructor has finished, so the constructor cannot use any injected
            // member.
            return dagger.@internal.MembersInjectors.injectMembers(this.jMXServiceConfigMembersInjector, new JMXServiceConfig());
        }

        public static dagger.@internal.Factory<JMXServiceConfig> create(dagger.MembersInjector<JMXServiceConfig> jMXServiceConfigMembersInjector)
        {
            return new JMXServiceConfig_Factory(jMXServiceConfigMembersInjector);
        }
    }

}
