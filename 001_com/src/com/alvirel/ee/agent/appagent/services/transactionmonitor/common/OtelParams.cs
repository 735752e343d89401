using com.alvirel.opentelemetry;
using com.alvirel.opentelemetry.api;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	/// <summary>
	/// The OtelParams class holds the OpenTelemetry (Otel) baggage
	/// and returns an empty baggage when none was given.
	/// </summary>
	public class OtelParams
	{
		private readonly OtelBaggage baggage;

		/// <summary>
		/// A null baggage is allowed here; getBaggage substitutes the empty baggage on read.
		/// </summary>
		public OtelParams(OtelBaggage baggage)
		{
			this.baggage = baggage;
		}

		public static readonly OtelParams EMPTY = new OtelParams(NoopOtelSDK.EMPTY_BAGGAGE);

		/// <summary>
		/// Never returns null, so callers need no null check.
		/// </summary>
		public virtual OtelBaggage getBaggage()
		{
			if (this.baggage == null)
			{
				return EmptyOtelBaggage.EMPTY;
			}
			else
			{
				return this.baggage;
			}
		}
	}

}
