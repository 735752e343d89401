/*
 * Supplies AgentSelfMonitoringManager instances through both the dagger Factory and the AlviRel
 * service-provider interfaces; Get builds a new manager with no arguments on each call, and create
 * returns a new factory.
 */
namespace com.alvirel.ee.util.selfmonitoring;

using System;
using global::dagger.@internal;
using IAlviRelServiceProvider = AlviRel.Common.IServiceProvider<AgentSelfMonitoringManager>;


/*
 * Factory for creating AgentSelfMonitoringManager
 */
public sealed class AgentSelfMonitoringManager_Factory : dagger.@internal.Factory<AgentSelfMonitoringManager>, IAlviRelServiceProvider {

    public AgentSelfMonitoringManager_Factory() {
    }

    public AgentSelfMonitoringManager Get() {
        return new AgentSelfMonitoringManager();
    }

    public static Factory<AgentSelfMonitoringManager> create() {
        return new AgentSelfMonitoringManager_Factory();
    }
}
