/*
 * Creates TransientBTDiscoveryOperationsHandler instances for the dagger-style wiring. Get asks
 * the stored provider for an ExitPointStackReporter on every call and passes it to a new handler,
 * so whether handlers share one reporter depends on that provider. The static create method is a
 * shortcut for the constructor.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations {
using AlviRel.Common;
using ExitPointStackReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.btdiscoveryhandler.ExitPointStackReporter;
using dagger.@internal;

public sealed class TransientBTDiscoveryOperationsHandler_Factory : Factory<TransientBTDiscoveryOperationsHandler>, IServiceProvider<TransientBTDiscoveryOperationsHandler>
{
	private readonly IServiceProvider<ExitPointStackReporter> exitPointStackReporterProvider;

	public TransientBTDiscoveryOperationsHandler_Factory(IServiceProvider<ExitPointStackReporter> exitPointStackReporterProvider)
	{
		this.exitPointStackReporterProvider = exitPointStackReporterProvider;
	}

	public TransientBTDiscoveryOperationsHandler Get()
	{
		return new TransientBTDiscoveryOperationsHandler(exitPointStackReporterProvider.Get());
	}

	public static Factory<TransientBTDiscoveryOperationsHandler> create(IServiceProvider<ExitPointStackReporter> exitPointStackReporterProvider)
	{
		return new TransientBTDiscoveryOperationsHandler_Factory(exitPointStackReporterProvider);
	}
}

}
