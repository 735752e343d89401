/*
 * Handles a bounded collection that has gone over its limit. Unless the enforcer's policy only
 * warns, it builds an overflow error, logs it at debug level, and reports it to the error monitor
 * when capture is switched on in BoundedOverflowErrorConfig. Every overflow, whatever the policy,
 * also tries to send a warning agent event. A static timestamp shared by all handler instances
 * limits that to one event per interval.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections.bounded;
using AlviRel.Log;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class BoundedCollectionOverFlowHandler : IBoundsOverFlowHandler
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.BoundsOverflowHandler");

		/// <summary>
		/// Interval in milliseconds: 10 * 60 * 1000 = 600000.
		/// </summary>
		private const long MIN_TIME_BETWEEN_EVENTS = 10L * 60 * 1000; // 10 minutes
		/// <summary>
		/// Static, so one timestamp covers every handler instance. It starts at 0, so the first
		/// overflow sends an event.
		/// </summary>
		private static long timeSinceLastErrorEventSent = 0;

		private readonly IErrorMonitor errorMonitor;
		private readonly IAgentEventDataHandler agentEventDataHandler;

        public BoundedCollectionOverFlowHandler(IErrorMonitor errorMonitor, IAgentEventDataHandler agentEventDataHandler)
		{
			this.errorMonitor = errorMonitor;
			this.agentEventDataHandler = agentEventDataHandler;
		}

		public virtual void onCollectionOverFlow(BoundsEnforcer boundsEnforcer)
		{
			BoundsPolicy? policy = boundsEnforcer.getPolicyToUse();
			// A null policy also differs from WARN_IF_BOUND_EXCEEDED, so it takes the error path.
			if (BoundsPolicy.WARN_IF_BOUND_EXCEEDED != policy)
			{
				BoundedCollectionOverflowError error = new BoundedCollectionOverflowError(boundsEnforcer);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Bounded Collection Overflow error reported {error}");
				}
				if (BoundedOverflowErrorConfig.isCaptureEnabled())
				{
					errorMonitor.reportError(error);
				}
			}
			sendEventToController();
		}

        private void sendEventToController()
		{
			long currentTime = ClockUtils.getCurrentTime();
			// The test is strictly greater: an overflow exactly 600000 ms after the last event
			// sends nothing, while one at 600001 ms sends one and moves the timestamp.
			if ((currentTime - timeSinceLastErrorEventSent) > MIN_TIME_BETWEEN_EVENTS)
			{
				agentEventDataHandler.onWarnAgentEvent(null, null, "One or more bounded collections has exceeded maximum size");
				timeSinceLastErrorEventSent = currentTime;
			}
		}
	}

}
