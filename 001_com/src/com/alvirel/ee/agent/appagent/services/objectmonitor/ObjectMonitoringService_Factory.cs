/*
 * Builds ObjectMonitoringService instances for the dagger-style injection graph. The factory holds
 * one provider for each constructor dependency, plus a members injector. Each Get call pulls a
 * value from every provider, passes the values to the service constructor, and then runs member
 * injection on the new object before returning it. Nothing is cached here, so every Get yields a
 * fresh service; whether its dependencies are shared depends on the providers handed in. The
 * static create method wires the six dependency providers and the injector into a new factory.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor;

using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;
using LeakManager = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.LeakManager;
using InstanceCountingManager = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount.InstanceCountingManager;
using ObjectRegistry = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ObjectRegistry;
using IAgentInstallManager = com.alvirel.ee.agent.appagent.kernel.IAgentInstallManager;
using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
using dagger;
using dagger.@internal;
using AlviRel.Common;

/// <summary>
/// A <seealso cref="global::dagger.@internal.Factory{T}"/> for <seealso cref="com.alvirel.ee.agent.appagent.services.objectmonitor.ObjectMonitoringService"/>.
/// </summary>
public sealed class ObjectMonitoringService_Factory : Factory<ObjectMonitoringService>, IServiceProvider<ObjectMonitoringService>
{
    /// <summary>
    /// Applied after construction, so whatever it injects is filled in only once the constructor
    /// has run.
    /// </summary>
    private readonly MembersInjector<ObjectMonitoringService> objectMonitoringServiceMembersInjector;
    private readonly IServiceProvider<LeakManager> leakManagerProvider;
    private readonly IServiceProvider<ObjectRegistry> objectRegistryProvider;
    private readonly IServiceProvider<IBCIEngineService> bciEngineProvider;
    private readonly IServiceProvider<InstanceCountingManager> instanceCountingManagerProvider;
    private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
    private readonly IServiceProvider<IAgentInstallManager> installManagerProvider;

    /// <summary>
    /// Only stores the references; no provider is called until Get, so dependencies are resolved on
    /// each request.
    /// </summary>
    public ObjectMonitoringService_Factory(MembersInjector<ObjectMonitoringService> objectMonitoringServiceMembersInjector, IServiceProvider<LeakManager> leakManagerProvider, IServiceProvider<ObjectRegistry> objectRegistryProvider, IServiceProvider<IBCIEngineService> bciEngineProvider, IServiceProvider<InstanceCountingManager> instanceCountingManagerProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IAgentInstallManager> installManagerProvider)
    {
        this.objectMonitoringServiceMembersInjector = objectMonitoringServiceMembersInjector;
        this.leakManagerProvider = leakManagerProvider;
        this.objectRegistryProvider = objectRegistryProvider;
        this.bciEngineProvider = bciEngineProvider;
        this.instanceCountingManagerProvider = instanceCountingManagerProvider;
        this.schedulerManagerProvider = schedulerManagerProvider;
        this.installManagerProvider = installManagerProvider;
    }

    public ObjectMonitoringService Get()
    {
        // Providers are called in the order of the constructor's parameters: leak manager,
        // registry, BCI engine, instance counter, scheduler, then install manager. Any change to
        // this argument list must keep matching the ObjectMonitoringService constructor signature.
        return MembersInjectors.injectMembers(this.objectMonitoringServiceMembersInjector, new ObjectMonitoringService(this.leakManagerProvider.Get(), this.objectRegistryProvider.Get(), this.bciEngineProvider.Get(), this.instanceCountingManagerProvider.Get(), this.schedulerManagerProvider.Get(), this.installManagerProvider.Get()));
    }

    /// <returns> a Factory (which can be Provided) of type ObjectMonitoringService </returns>
    public static Factory<ObjectMonitoringService> create(MembersInjector<ObjectMonitoringService> objectMonitoringServiceMembersInjector, IServiceProvider<LeakManager> leakManagerProvider, IServiceProvider<ObjectRegistry> objectRegistryProvider, IServiceProvider<IBCIEngineService> bciEngineProvider, IServiceProvider<InstanceCountingManager> instanceCountingManagerProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IAgentInstallManager> installManagerProvider)
    {
        // Same as calling the constructor, but the return type is widened to Factory so callers
        // can treat the result as a plain provider.
        return new ObjectMonitoringService_Factory(objectMonitoringServiceMembersInjector, leakManagerProvider, objectRegistryProvider, bciEngineProvider, instanceCountingManagerProvider, schedulerManagerProvider, installManagerProvider);
    }
}
