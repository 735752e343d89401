/*
 * Factory contract for an IDeadlockDetector. It builds the detector from an event generation
 * service, a configuration channel and a ci-typed argument. The using aliases inside the namespace
 * shorten these long type names.
 */
namespace com.alvirel.ee.agent.appagent.services.java16.spi
{
	using IDeadlockDetector = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.thread.IDeadlockDetector;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using IEventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;
	using ci = com.alvirel.ee.util.spi.ci;


	public interface IJava16AgentService
	{
	  IDeadlockDetector getDeadlockDetector(IEventGenerationService eventService, IConfigurationChannel configChannel, ci scheduler);
	}

}
