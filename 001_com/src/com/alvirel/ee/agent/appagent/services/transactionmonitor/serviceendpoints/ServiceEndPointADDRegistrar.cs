/*
 * Registers service endpoint application diagnostic data through the shared AbstractADDRegistrar
 * base class. The constructor passes the base class the registration channel, the event generation
 * service taken from the factory, the same logger twice, the number 100 parsed from a string, the
 * timing constants below and the scheduler manager. The two overrides supply the event type used
 * when the registration limit is reached and build each diagnostic data object with its type fixed
 * to service endpoint.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{

	using EventGenerationServiceFactory = com.alvirel.ee.agent.appagent.kernel.controller.events.EventGenerationServiceFactory;
	using AbstractADDRegistrar = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AbstractADDRegistrar;
	using ADDRegistrationChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add.ADDRegistrationChannel;
	using ADDs = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ADDs;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using ApplicationDiagnosticData = com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData;
	using EventType = com.alvirel.ee.controller.api.constants.EventType;
	using ApplicationDiagnosticDataType = com.alvirel.ee.controller.api.constants.ApplicationDiagnosticDataType;
	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, string>;

	public class ServiceEndPointADDRegistrar : AbstractADDRegistrar
	{

	  private static readonly AlviRel.Log.ILogger log = new AlviRel.Log.LazyLogger("com.alvirel.serviceendpoints.ServiceEndPointADDRegistrar");

	  /// <summary>
	  /// Initial delay before first registration attempt.
	  /// </summary>
	  private const int REGISTRATION_TASK_INITIAL_DELAY_IN_SECS = 10;

	  /// <summary>
	  /// The period after which registration tasks are retried.
	  /// </summary>
	  private const int REGISTRATION_TASK_PERIOD_IN_SECS = 10;

	  /// <summary>
	  /// The number of seconds after which the first registration failure will be logged.
	  /// </summary>
	  private const int FAILURE_TO_REGISTER_LOGGER_TASK_INITIAL_DELAY_IN_SECS = 5 * 60;

	  /// <summary>
	  /// Registration failures will be logged after every 5 minutes.
	  /// </summary>
	  private const int FAILURE_TO_REGISTER_LOGGER_TASK_PERIOD_IN_SECS = 5 * 60;

	  /// <summary>
	  /// Schedule the ADD registration limit reached event in every 15 mins.
	  /// </summary>
	  private const int MAX_ADD_REGISTRATION_LIMIT_REACHED_EVENT_EMITTER_TASK_PERIOD_IN_SECS = 15 * 60;

	  /// <summary>
	  /// getEventGenerationService is called only once, here, so the base class keeps whichever
	  /// service the factory returns at construction. The seconds values are passed in the order
	  /// 10, 10, 300, 300, 900.
	  /// </summary>
	  public ServiceEndPointADDRegistrar(ADDRegistrationChannel registrationChannel, EventGenerationServiceFactory egs, IAgentSchedulerManager schedulerManager) : base(registrationChannel, egs.getEventGenerationService(), log, log, Convert.ToInt32("100"), REGISTRATION_TASK_INITIAL_DELAY_IN_SECS, REGISTRATION_TASK_PERIOD_IN_SECS, FAILURE_TO_REGISTER_LOGGER_TASK_INITIAL_DELAY_IN_SECS, FAILURE_TO_REGISTER_LOGGER_TASK_PERIOD_IN_SECS, MAX_ADD_REGISTRATION_LIMIT_REACHED_EVENT_EMITTER_TASK_PERIOD_IN_SECS, schedulerManager)
	  {
	  }

	  /// <summary>
	  /// The return type is nullable, but this override always returns a value.
	  /// </summary>
	  protected internal override EventType? getLimitReachedEventType()
	  {
		// Limit-reached events for service endpoints are reported under the general agent
		// diagnostics event type.
		return EventType.AGENT_DIAGNOSTICS;
	  }

	  protected internal override ApplicationDiagnosticData createApplicationDiagnosticData(ADDRegistrationChannel registrationChannel, string uniqueKey, string addName, string addSummary, ADMap metaInfoProperties)
	  {
		// The diagnostic data type is always SERVICE_ENDPOINT. The key, name, summary and metadata
		// properties are forwarded unchanged.
		return ADDs.createAppDiagnosticData(uniqueKey, addName, addSummary, ApplicationDiagnosticDataType.SERVICE_ENDPOINT, metaInfoProperties);
	  }
	}

}
