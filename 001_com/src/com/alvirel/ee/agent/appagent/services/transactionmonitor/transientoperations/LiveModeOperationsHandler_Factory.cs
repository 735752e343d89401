/*
 * Builds LiveModeOperationsHandler instances for the dagger-style wiring. Each Get call creates a
 * new handler with its no-argument constructor and passes it through the stored members injector,
 * which fills its injected members before the instance is returned. The static create method is a
 * shortcut for the constructor.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations {
using dagger;
using dagger.@internal;
using AlviRel.Common;

public sealed class LiveModeOperationsHandler_Factory : Factory<LiveModeOperationsHandler>, IServiceProvider<LiveModeOperationsHandler>
{
	private readonly MembersInjector<LiveModeOperationsHandler> liveModeOperationsHandlerMembersInjector;

	public LiveModeOperationsHandler_Factory(MembersInjector<LiveModeOperationsHandler> liveModeOperationsHandlerMembersInjector)
	{
		this.liveModeOperationsHandlerMembersInjector = liveModeOperationsHandlerMembersInjector;
	}

	public LiveModeOperationsHandler Get()
	{
		return MembersInjectors.injectMembers(liveModeOperationsHandlerMembersInjector, new LiveModeOperationsHandler());
	}

	public static Factory<LiveModeOperationsHandler> create(MembersInjector<LiveModeOperationsHandler> liveModeOperationsHandlerMembersInjector)
	{
		return new LiveModeOperationsHandler_Factory(liveModeOperationsHandlerMembersInjector);
	}
}

}
