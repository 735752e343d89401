using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.events;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.threads;
using ApplicationErrorBase = com.alvirel.ee.events.AgentEventData;

namespace com.alvirel.ee.agent.appagent.kernel
{
	/// <summary>
	/// Posts the given {@link ApplicationErrorBase} notification.  If the notification fails, it will
	/// retry up to {@code RETRY_LIMIT} times, waiting {@code RETRY_DELAY} between attempts.
	/// If all retries are exhausted, this action will be discarded.
	/// </summary>
	public class ErrorSender : Runnable, IErrorSender
	{
		private const int RETRY_LIMIT = 10;
		private const long RETRY_DELAY = 10L;

		/// <summary>
		/// Mutable state shared across retries; the same instance is rescheduled, so counter
		/// persists between attempts.
		/// </summary>
		private sealed class Params
		{
			internal int retryLimit;
			internal long retryDelay;
			internal ApplicationErrorBase e;
			internal IAgentServiceContext serviceContext;
			internal int counter;
		}

		private readonly Params _params = new Params();
		private readonly IScheduler scheduler;

		public ErrorSender(int retryLimit, long retryDelay, ApplicationErrorBase @event, IAgentServiceContext serviceContext, IScheduler scheduler)
		{
			this._params.retryLimit = retryLimit;
			this._params.retryDelay = retryDelay;
			this._params.e = @event;
			this._params.serviceContext = serviceContext;
			this.scheduler = scheduler;
		}

		public ErrorSender(ApplicationErrorBase @event, IAgentServiceContext serviceContext, IScheduler scheduler)
            : this(RETRY_LIMIT, RETRY_DELAY, @event, serviceContext, scheduler)
		{
		}

		/// <summary>
		/// Post the error to the controller.
		/// </summary>
		public virtual void run()
		{
			attemptToSend();
		}

		public virtual void attemptToSend()
		{
			// The notification is posted only once the service context, its event handler and the
			// event service are all available; any missing link counts as a failed attempt.
			if (_params.serviceContext != null)
			{
				IEventHandler handler = _params.serviceContext.getEventHandler();
				if (handler != null)
				{
					IEventGenerationService eventService = handler.getEventService();
					if (eventService != null)
					{
						eventService.addApplicationEvent(_params.e);
						return;
					}
				}
			}
			// Retry, up to our retry limit
			int attempts = ++_params.counter;

			if (attempts < _params.retryLimit)
			{
				// Rescheduling this same instance keeps the counter; after the last attempt the
				// notification is dropped without logging.
				scheduler.schedule(this, _params.retryDelay, ScheduledTaskType.WORK);
			}
		}
	}
}
