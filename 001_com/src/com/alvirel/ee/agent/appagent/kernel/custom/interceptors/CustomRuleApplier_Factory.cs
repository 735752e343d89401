/*
 * Returns a new CustomRuleApplier on every Get call, acting as both a dagger factory and a service
 * provider; create returns a new factory each time.
 */
using System;
namespace com.alvirel.ee.agent.appagent.kernel.custom.interceptors
{
    public sealed class CustomRuleApplier_Factory : dagger.@internal.Factory<CustomRuleApplier>, AlviRel.Common.IServiceProvider<CustomRuleApplier>
    {
        public CustomRuleApplier Get()
        {
            return new CustomRuleApplier();
        }

        public static dagger.@internal.Factory<CustomRuleApplier> create()
        {
            return new CustomRuleApplier_Factory();
        }
    }
}
