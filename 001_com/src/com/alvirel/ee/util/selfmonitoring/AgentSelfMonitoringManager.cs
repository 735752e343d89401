/*
 * Routes self-monitoring events to four pluggable collectors: instrumentation points, their
 * payloads, async handoff business transaction names and exit call business transaction names. The
 * constructor fills every slot with a do-nothing implementation through the disable methods.
 * Callers turn collection on by passing a real collector to the matching setter, and off again
 * with disable. The collect methods forward straight to whichever collector is current, and the
 * setters store whatever they are given.
 */
namespace com.alvirel.ee.util.selfmonitoring
{

	public class AgentSelfMonitoringManager
	{

		private IInstrumentationPointCollector instrumentationPointCollector;
		private IInstrumentationPointPayloadCollector instrumentationPointPayloadCollector;
		private readonly IInstrumentationPointCollector NO_OP_INSTRUMENTATION_POINT_COLLECTOR = new NoopInstrumentationPointCollector();
		private readonly IInstrumentationPointPayloadCollector NO_OP_PAYLOAD_COLLECTOR = new NoopInstrumentationPointPayloadCollector();
		/// <summary>
		/// One no-op instance serves both business transaction name slots whenever they are
		/// disabled.
		/// </summary>
		private readonly IBusinessTransactionNameCollector NO_OP_BT_NAME_COLLECTOR = new NoopBusinessTransactionNameCollector();
		private IBusinessTransactionNameCollector businessTransactionAsyncHandoffNameCollector;
		private IBusinessTransactionNameCollector businessTransactionExitCallNameCollector;

		/// <summary>
		/// Field initializers run before this body, so the no-op instances exist when the disable
		/// calls read them. Because these methods are virtual, a subclass override runs here,
		/// before the subclass constructor body.
		/// </summary>
		public AgentSelfMonitoringManager()
		{
			disableInstrumentationPointCollector();
			disableInstrumentationPointPayloadCollector();
			disableBusinessTransactionAsyncHandoffNameCollector();
			disableBusinessTransactionExitCallNameCollector();
		}

		public virtual void disableBusinessTransactionAsyncHandoffNameCollector()
		{
			setBusinessTransactionAsyncHandoffNameCollector(NO_OP_BT_NAME_COLLECTOR);
		}

		public virtual void setBusinessTransactionAsyncHandoffNameCollector(IBusinessTransactionNameCollector businessTransactionAsyncHandoffNameCollector)
		{
			this.businessTransactionAsyncHandoffNameCollector = businessTransactionAsyncHandoffNameCollector;
		}

		public virtual void disableInstrumentationPointCollector()
		{
			setInstrumentationPointCollector(NO_OP_INSTRUMENTATION_POINT_COLLECTOR);
		}

		public virtual void setInstrumentationPointCollector(IInstrumentationPointCollector instrumentationPointCollector)
		{
			this.instrumentationPointCollector = instrumentationPointCollector;
		}

		public virtual void disableInstrumentationPointPayloadCollector()
		{
			setInstrumentationPointPayloadCollector(NO_OP_PAYLOAD_COLLECTOR);
		}

		public virtual void setInstrumentationPointPayloadCollector(IInstrumentationPointPayloadCollector instrumentationPointPayloadCollector)
		{
			this.instrumentationPointPayloadCollector = instrumentationPointPayloadCollector;
		}

		/// <summary>
		/// Reports the point first, then the payload, to two independent collectors, so either one
		/// may be a no-op while the other records.
		/// </summary>
		public virtual void collectInstrumentationPointPayload(string className, string methodName, object payload)
		{
			instrumentationPointCollector.collectInstrumentationPoint(className, methodName);
			instrumentationPointPayloadCollector.collectPayload(className, methodName, payload);
		}

		public virtual void collectBTAsyncHandoffName(string btName)
		{
			businessTransactionAsyncHandoffNameCollector.collectInstrumentationPoint(btName);
		}

		/// <summary>
		/// Only the payload collector is called here; the point collector is not told.
		/// </summary>
		public virtual void removePayload(object payload)
		{
			instrumentationPointPayloadCollector.removePayload(payload);
		}

		public virtual void setBusinessTransactionExitCallNameCollector(IBusinessTransactionNameCollector businessTransactionExitCallNameCollector)
		{
			this.businessTransactionExitCallNameCollector = businessTransactionExitCallNameCollector;
		}

		public virtual void disableBusinessTransactionExitCallNameCollector()
		{
			setBusinessTransactionExitCallNameCollector(NO_OP_BT_NAME_COLLECTOR);
		}

		/// <summary>
		/// Uses the exit call slot, which may hold a different collector from the async handoff
		/// slot.
		/// </summary>
		public virtual void collectBTExitCallName(string btName)
		{
			businessTransactionExitCallNameCollector.collectInstrumentationPoint(btName);
		}

	}

}
