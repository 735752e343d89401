/*
 * Carries the traceparent and tracestate header values of one trace context as an immutable pair.
 * It also holds the two header names and a one-element object array for each name.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing
{
	/// <summary>
	/// Holds trace context for distributed tracing, including <code>traceparent</code> and <code>tracestate</code> headers.
	/// </summary>
	public class TraceContext
	{
		public const string TRACEPARENT_HEADER = "traceparent";
		public const string TRACESTATE_HEADER = "tracestate";
		/// <summary>
		/// These static readonly arrays are shared by every user, so their single element must not
		/// be overwritten.
		/// </summary>
		public static readonly object[] TRACEPARENT_HEADER_OBJECT_ARRAY = new object[] {TRACEPARENT_HEADER};
		public static readonly object[] TRACESTATE_HEADER_OBJECT_ARRAY = new object[] {TRACESTATE_HEADER};


		private readonly string traceparent;
		private readonly string tracestate;

		public TraceContext(string traceparent, string tracestate)
		{
			this.traceparent = traceparent;
			this.tracestate = tracestate;
		}

		public virtual string getTraceparent()
		{
			return traceparent;
		}

		public virtual string getTracestate()
		{
			return tracestate;
		}

		public override string ToString()
		{
			// Null values print as empty text inside the quotes, because string concatenation
			// treats null as empty.
			return "TraceContext{traceparent='" + traceparent + "', tracestate='" + tracestate + "'}";
		}
	}

}
