/*
 * Supplies LeakManager instances to the dependency graph: each Get call builds a brand-new
 * LeakManager with no arguments, and the static create returns a fresh factory.
 */
using AlviRel.Common;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory {
    public sealed class LeakManager_Factory : Factory<LeakManager>, IServiceProvider<LeakManager> {
        public LeakManager_Factory() : base() { }

        public new LeakManager Get() => new LeakManager();

        public static Factory<LeakManager> create() => new LeakManager_Factory();
    }
}
