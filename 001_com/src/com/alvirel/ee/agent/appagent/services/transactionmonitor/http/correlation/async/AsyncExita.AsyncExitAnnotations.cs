/*
 * Registers application diagnostic data for asynchronous exit calls by configuring the shared
 * AbstractADDRegistrar base. It passes the registration channel, the event generation service
 * taken from the factory, this class's logger in two slots, the value 100 and a set of timing
 * constants. It also supplies two hooks that fix the event type and the diagnostic data type.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation.async
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using ADDRegistrationChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel;
	using AbstractADDRegistrar = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AbstractADDRegistrar;
	using ADDs = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ADDs;
	using EventGenerationServiceFactory = com.alvirel.ee.agent.appagent.kernel.controller.events.EventGenerationServiceFactory;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using EventType = com.alvirel.ee.controller.api.constants.EventType;
	using ApplicationDiagnosticDataType = com.alvirel.ee.controller.api.constants.ApplicationDiagnosticDataType;
	using ApplicationDiagnosticData = com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData;
	using com.alvirel.ee.util.csspecific.collections;

	public class AsyncExitADDRegistrar : AbstractADDRegistrar
	{
		  private static readonly ILogger log = new LazyLogger("com.alvirel.tm.ws.http.AsyncExitADDRegistrar");

		  /// <summary>
		  /// Both registration task values are 10 seconds, while the failure-to-register logger
		  /// values are 300 seconds (5 * 60) and the limit-reached emitter period is 900 seconds
		  /// (15 * 60).
		  /// </summary>
		  private const int REGISTRATION_TASK_INITIAL_DELAY_IN_SECS = 10;
		  private const int REGISTRATION_TASK_PERIOD_IN_SECS = 10;

		  private const int FAILURE_TO_REGISTER_LOGGER_TASK_INITIAL_DELAY_IN_SECS = 5 * 60;
		  private const int FAILURE_TO_REGISTER_LOGGER_TASK_PERIOD_IN_SECS = 5 * 60;

		  private const int MAX_ADD_REGISTRATION_LIMIT_REACHED_EVENT_EMITTER_TASK_PERIOD_IN_SECS = 15 * 60;

		  public AsyncExitADDRegistrar(ADDRegistrationChannel registrationChannel, EventGenerationServiceFactory egs, IAgentSchedulerManager schedulerManager) : base(registrationChannel, egs.getEventGenerationService(), log, log, int.Parse("100"), REGISTRATION_TASK_INITIAL_DELAY_IN_SECS, REGISTRATION_TASK_PERIOD_IN_SECS, FAILURE_TO_REGISTER_LOGGER_TASK_INITIAL_DELAY_IN_SECS, FAILURE_TO_REGISTER_LOGGER_TASK_PERIOD_IN_SECS, MAX_ADD_REGISTRATION_LIMIT_REACHED_EVENT_EMITTER_TASK_PERIOD_IN_SECS, schedulerManager)
		  {
		  }

		  /// <summary>
		  /// Limit-reached events from this registrar are always reported as AGENT_DIAGNOSTICS.
		  /// </summary>
		  protected internal override EventType? getLimitReachedEventType()
		  {
			  return EventType.AGENT_DIAGNOSTICS;
		  }

		  /// <summary>
		  /// The registration channel argument is not used; every entry is created as THREAD_TASK
		  /// data from the key, name, summary and meta properties passed in.
		  /// </summary>
		  protected internal override ApplicationDiagnosticData createApplicationDiagnosticData(ADDRegistrationChannel registrationChannel, string uniqueKey, string addName, string addSummary, ADMap<string, string> metaInfoProperties)
		  {
			  return ADDs.createAppDiagnosticData(uniqueKey, addName, addSummary, ApplicationDiagnosticDataType.THREAD_TASK, metaInfoProperties);
		  }
	}
}
