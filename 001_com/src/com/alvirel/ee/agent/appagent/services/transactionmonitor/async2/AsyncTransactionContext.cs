/*
 * Captures, at construction, the request context, transaction context, end-user data context,
 * analytics collector and payload pool from an IBTContext, so that they can be carried to another
 * thread, optionally with an OpenTelemetry span. These five references are readonly, and the
 * getters return the references taken from the IBTContext when the context was built.
 */
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.pool;
using com.alvirel.opentelemetry.api;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{

	/// <summary>
	/// Value holder for cross thread async payload propagation.
	/// </summary>
	public class AsyncTransactionContext
	{
		private readonly ICurrentRequestContext crc;
		private readonly ICurrentTransactionContext ctc;
		private readonly IEndUserDataContext eum;
		private readonly IAnalyticsCollector analytics;
		private readonly IObjectPool payloadPool;
		/// <summary>
		/// The only field that is not readonly; it stays null when the single-argument constructor
		/// is used.
		/// </summary>
		private OtelSpan span;

		public AsyncTransactionContext(IBTContext btc)
		{
			this.crc = btc.getCurrentRequestContext();
			this.ctc = btc.getCurrentTransaction();
			this.eum = btc.getEUMContext();
			this.analytics = btc.getAnalyticsCollector();
			this.payloadPool = btc.getPayloadPool();
		}

		public AsyncTransactionContext(IBTContext btc, OtelSpan span):this(btc)
		{
			this.span = span;
		}
		public virtual OtelSpan getSpan()
		{
			return span;
		}

		public virtual ICurrentRequestContext getCrc()
		{
			return crc;
		}

		public virtual ICurrentTransactionContext getCtc()
		{
			return ctc;
		}

		public virtual IEndUserDataContext getEUMCtx()
		{
			return eum;
		}

		public virtual IAnalyticsCollector getAnalytics()
		{
			return analytics;
		}

		public virtual IObjectPool getPayloadPool()
		{
			return payloadPool;
		}

		public override string ToString()
		{
			// The payload pool is left out of the string form.
			return "AsyncTransactionContext{" + "crc=" + crc + ", ctc=" + ctc + ", eum=" + eum + ", analytics=" + analytics + ", span=" + span + '}';
		}
	}

}
