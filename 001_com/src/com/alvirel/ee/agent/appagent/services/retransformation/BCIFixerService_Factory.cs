/*
 * Supplies BCIFixerService instances for dagger injection. Each Get call constructs a new service
 * with its parameterless constructor, passes it through the members injector given at
 * construction, and returns the injected object. The static create method wraps an injector in a
 * new factory.
 */
using System;
using dagger;
using dagger.@internal;
using AlviRel.Common;
namespace com.alvirel.ee.agent.appagent.services.retransformation;
public sealed class BCIFixerService_Factory : Factory<BCIFixerService>, IServiceProvider<BCIFixerService>
{
    private readonly MembersInjector<BCIFixerService> bCIFixerServiceMembersInjector;

    public BCIFixerService_Factory(MembersInjector<BCIFixerService> bCIFixerServiceMembersInjector)
    {
        this.bCIFixerServiceMembersInjector = bCIFixerServiceMembersInjector;
    }

    public BCIFixerService Get()
    {
        return MembersInjectors.injectMembers(bCIFixerServiceMembersInjector, new BCIFixerService());
    }

    public static Factory<BCIFixerService> create(MembersInjector<BCIFixerService> bCIFixerServiceMembersInjector)
    {
        return new BCIFixerService_Factory(bCIFixerServiceMembersInjector);
    }
}
